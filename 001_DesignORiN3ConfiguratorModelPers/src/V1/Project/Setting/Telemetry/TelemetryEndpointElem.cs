using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry
{
    /// <summary>
    /// One telemetry endpoint of a root object in the project setting data file.
    /// </summary>
    public enum TelemetryEndpointElem
    {
        [StringValue]
        Uri,

        [StringValue]
        ProxyAddress,

        /// <summary>
        /// ProxySetting, stored as its number.
        /// </summary>
        [UInt16Value]
        ProxySetting,

        /// <summary>
        /// TelemetryTypeFlag (flags), stored as its number.
        /// </summary>
        [UInt16Value]
        TelemetryTypeFlag,

        /// <summary>
        /// TelemetryProtocolType, stored as its number.
        /// </summary>
        [Int32Value]
        ProtocolType,
    }
}
