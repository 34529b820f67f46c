/*
 * Positional record implementing ITelemetryOption: whether to use the remote engine's telemetry
 * setting, plus endpoints and attributes, both compared by reference in equality.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;
using Design.ORiN3.RemoteEngine.V1;
using System.Collections.Generic;

namespace Message.Client.ORiN3.RemoteEngine.V1
{
    public record TelemetryOption
    (
        bool UseRemoteEngineTelemetrySetting,
        ITelemetryEndpoint[] Endpoints,
        IDictionary<string, string> Attributes
    )
        : ITelemetryOption
    {
    }
}
