using System.Collections.Generic;

namespace Design.ORiN3.Provider.Core.V1.Telemetry
{
    /// <summary>
    /// The telemetry a provider is started with: resource attributes and export targets.
    /// </summary>
    public interface ITelemetryInformation
    {
        IDictionary<string, string> Attributes { get; }

        ITelemetryEndpoint[] Endpoints { get; }
    }
}
