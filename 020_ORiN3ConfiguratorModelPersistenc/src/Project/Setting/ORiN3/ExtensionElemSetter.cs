/*
 * Collects the key and value of an extension entry as its elements are read back, turning each
 * incoming object into a string with the base class's helper and exposing the results read-only.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ExtensionElemSetter : ElemSetterBase<ExtensionElem>, IExtensionElemSetter
    {
        /// <summary>
        /// Both start empty, so an entry whose elements never arrive reads as empty strings rather
        /// than null.
        /// </summary>
        public string Key { get; private set; } = string.Empty;
        public string Value { get; private set; } = string.Empty;

        public override void Set(ExtensionElem dataType, object value)
        {
            switch (dataType)
            {
                case ExtensionElem.Key:
                    Key = ToString(value, dataType);
                    break;
                case ExtensionElem.Value:
                    Value = ToString(value, dataType);
                    break;
                // Identifiers other than Key and Value go to the base class's handling.
                default:
                    base.Set(dataType, value);
                    break;
            }
        }
    }
}
