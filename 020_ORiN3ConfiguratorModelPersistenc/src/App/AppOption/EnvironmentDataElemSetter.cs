/*
 * Collects the environment settings while a stored file is read: Set stores the language element,
 * and any element it does not handle goes to the shared base setter.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
namespace ORiN3.Configurator.Model.Persistence.App.AppOption
{
    internal class EnvironmentDataElemSetter : ElemSetterBase<EnvironmentElem>, IEnvironmentElemSetter
    {
        /// <inheritdoc/>
        public string Language { get; private set; }

        public EnvironmentDataElemSetter() : base()
        {
            // Language starts empty rather than null, so a file without that element still leaves
            // an empty string here.
            Language = string.Empty;
        }

        public override IDataSetter<T> GetChildDataSetter<T>(EnvironmentElem parentEnumElement)
        {
            return base.GetChildDataSetter<T>(parentEnumElement);
        }

        public override void Set(EnvironmentElem dataType, object value)
        {
            switch (dataType)
            {
                case EnvironmentElem.Language:
                    Language = ToString(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }
    }
}
