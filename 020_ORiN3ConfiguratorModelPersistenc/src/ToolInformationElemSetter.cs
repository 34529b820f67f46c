/*
 * Receives the tool name and version from stored data, or fills them with the current tool's
 * defaults, keyed by ToolInformationElem. Other elements fall through to ElemSetterBase.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using System.Diagnostics.CodeAnalysis;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace ORiN3.Configurator.Model.Persistence
{
    /// <summary>
    /// Sets tool-related metadata such as the tool name and version.
    /// </summary>
    public class ToolInformationElemSetter : ElemSetterBase<ToolInformationElem>, IToolInformationElemSetter
    {

        public string Version { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// Both start empty so they are non-null before any Set or SetDefault call.
        /// </summary>
        public ToolInformationElemSetter()
        {
            Version = string.Empty;
            Name = string.Empty;
        }
        /// <summary>
        /// This element has no nested parts, so every request goes to the base implementation.
        /// </summary>
        public override IDataSetter<T> GetChildDataSetter<T>(ToolInformationElem parentEnumElement)
        {
            return base.GetChildDataSetter<T>(parentEnumElement);
        }

        public override void Set(ToolInformationElem dataType, object value)
        {
            if (dataType == ToolInformationElem.Name)
            {
                Name = ToString(value, dataType);
                return;
            }

            if (dataType == ToolInformationElem.Version)
            {
                Version = ToString(value, dataType);
                return;
            }

            base.Set(dataType, value);
        }

        /// <summary>
        /// The default name matches the constant in ToolInformationElemGetter. The default version,
        /// however, calls ToolVersionGetter.GetVersion directly, so replacing
        /// ToolInformationElemGetter.GetVersionFunction does not change it.
        /// </summary>
        public override void SetDefault(ToolInformationElem dataType)
        {
            if (dataType == ToolInformationElem.Name)
            {
                Name = "ORiN3 Configurator";
                return;
            }

            if (dataType == ToolInformationElem.Version)
            {
                Version = ToolVersionGetter.GetVersion();
                return;
            }

            base.SetDefault(dataType);
        }
    }
}
