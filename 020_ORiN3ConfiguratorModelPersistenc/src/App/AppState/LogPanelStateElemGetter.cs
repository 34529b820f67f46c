/*
 * Supplies the log panel's maximum entry count to the serializer while saving. MaxCount is the
 * only supported element, and anything else throws DataSerializationException.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

using Galvolix.CommonUtilities.IO.Persistence;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    public class LogPanelStateElemGetter : IDataGetter<LogPanelStateElem>
    {
        private readonly ILogPanelState _logPanelState;

        public LogPanelStateElemGetter(ILogPanelState logPanelState)
        {
            _logPanelState = logPanelState;
        }

        public object Get(LogPanelStateElem dataType)
        {
            switch (dataType)
            {
                case LogPanelStateElem.MaxCount:
                    {
                        // Read from the wrapped state at call time, so the saved value reflects
                        // any change made before saving.
                        return _logPanelState.MaxCount;
                    }
                case LogPanelStateElem.Undefined:
                //fallthrough
                default:
                    throw new DataSerializationException($"{nameof(LogPanelStateElemGetter)} does not support {dataType}.");
            }
        }
    }
}
