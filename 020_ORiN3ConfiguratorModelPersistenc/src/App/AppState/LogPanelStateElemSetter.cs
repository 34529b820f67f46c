/*
 * Holds the log panel's maximum entry count while loading. It starts at 10000, Set replaces it
 * with the converted value, SetDefault restores 10000, and other elements go to the base class.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

using Galvolix.CommonUtilities.IO.Persistence;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    public class LogPanelStateElemSetter : ElemSetterBase<LogPanelStateElem>, ILogPanelStateElemSetter
    {
        /// <summary>
        /// Initialised to the default, so a file without this element still yields 10000.
        /// </summary>
        public int MaxCount { get; private set; } = DefaultMaxCount;

        public override IDataSetter<S> GetChildDataSetter<S>(LogPanelStateElem parentEnumElement)
        {
            return base.GetChildDataSetter<S>(parentEnumElement);
        }

        public override void Set(LogPanelStateElem dataType, object value)
        {
            if (dataType == LogPanelStateElem.MaxCount)
            {
                MaxCount = ToInt(value, dataType);
            }
            else
            {
                base.Set(dataType, value);
            }
        }

        public override void SetDefault(LogPanelStateElem dataType)
        {
            if (dataType == LogPanelStateElem.MaxCount)
            {
                MaxCount = DefaultMaxCount;
            }
            else
            {
                base.SetDefault(dataType);
            }
        }

        /// <summary>
        /// Used by both the initialiser and SetDefault, so the two give the same value.
        /// </summary>
        private const int DefaultMaxCount = 10000;
    }
}
