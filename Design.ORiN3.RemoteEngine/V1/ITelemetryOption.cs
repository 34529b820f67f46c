using Design.ORiN3.Provider.Core.V1.Telemetry;
using System.Collections.Generic;

namespace Design.ORiN3.RemoteEngine.V1
{
    /// <summary>
    /// The telemetry a provider is woken with: either the engine's own setting or the given endpoints.
    /// </summary>
    public interface ITelemetryOption
    {
        bool UseRemoteEngineTelemetrySetting { get; }

        ITelemetryEndpoint[] Endpoints { get; }

        IDictionary<string, string> Attributes { get; }
    }
}
