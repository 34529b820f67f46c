/*
 * Reports the tool name as a fixed string and the version through a replaceable delegate. Any
 * other element throws DataSerializationException.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace ORiN3.Configurator.Model.Persistence
{
    /// <summary>
    /// Retrieves tool information such as tool name and version.
    /// </summary>
    public class ToolInformationElemGetter : IDataGetter<ToolInformationElem>
    {
        /// <summary>
        /// Static, so replacing it changes the version that every instance reports; it defaults to
        /// ToolVersionGetter.GetVersion.
        /// </summary>
        internal static Func<string> GetVersionFunction { get; set; } = ToolVersionGetter.GetVersion;

        public object Get(ToolInformationElem dataType)
        {
            return dataType switch
            {
                ToolInformationElem.Name => "ORiN3 Configurator",
                ToolInformationElem.Version => GetVersionFunction(),
                _ => throw new DataSerializationException($"{nameof(ToolInformationElem)} does not support {dataType}."),
            };
        }
    }
}
