/*
 * Shape of a V0 reconfig file: log level, discovery port, name, added provider roots and
 * providers, automatic and manual endpoints, provider endpoints and telemetry URIs. It has no
 * Version property.
 */
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Migration.Files.ReConfig.V0;

internal class RemoteEngineConfigData : IConfigData
{
    /// <summary>
    /// LogLevel is the only property that can change after construction; the rest are init-only.
    /// </summary>
    public LogLevel LogLevel { get; set; }

    public int DiscoveryServicePort { get; init; }

    public string Name { get; init; } = string.Empty;

    public List<string> AddedProviderRoots { get; init; } = new();

    public List<string> AddedProviders { get; init; } = new();

    public List<EndpointData> EndPoints { get; init; } = new();

    public List<EndpointData> ManualEndPoints { get; init; } = new();

    public List<ProviderEndPointData> ProviderEndPoints { get; init; } = new();

    public List<OpenTelemetryEndPointData> TelemetryUris { get; init; } = new();
}
