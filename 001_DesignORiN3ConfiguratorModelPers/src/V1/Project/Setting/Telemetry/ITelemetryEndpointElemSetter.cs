/*
 * Exposes the values read for one telemetry endpoint: URI, proxy address and setting, telemetry
 * type flags and protocol type.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry
{
    public interface ITelemetryEndpointElemSetter : IDataSetter<TelemetryEndpointElem>
    {
        string Uri { get; }

        string ProxyAddress { get; }

        ProxySetting ProxySetting { get; }

        TelemetryTypeFlag TelemetryTypeFlag { get; }

        TelemetryProtocolType ProtocolType { get; }
    }
}
