/*
 * Builds an ITelemetryEndpointData from five values, one argument for each property of that
 * interface.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry
{
    public interface ITelemetryEndpointDataCreator
    {
        ITelemetryEndpointData CreateTelemetryEndpointData(string uri, string proxyAddress, ProxySetting proxySetting, TelemetryTypeFlag telemetryTypeFlag, TelemetryProtocolType protocolType);
    }
}
