/*
 * Settable record of one telemetry endpoint: target URI, proxy address and setting, telemetry type
 * flags and protocol, using the provider core's telemetry types.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry
{
    /// <summary>
    /// One telemetry endpoint of a root object.
    /// </summary>
    public interface ITelemetryEndpointData
    {
        string Uri { get; set; }

        string ProxyAddress { get; set; }

        ProxySetting ProxySetting { get; set; }

        TelemetryTypeFlag TelemetryTypeFlag { get; set; }

        TelemetryProtocolType ProtocolType { get; set; }
    }
}
