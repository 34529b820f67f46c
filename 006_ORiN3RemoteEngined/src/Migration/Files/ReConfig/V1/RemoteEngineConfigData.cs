/*
 * Shape of a V1 reconfig file: the V0 fields plus a settable Version string, which the V1
 * validator requires to equal "1".
 */
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Migration.Files.ReConfig.V1;

internal class RemoteEngineConfigData : IConfigData
{
    public LogLevel LogLevel { get; set; }

    public int DiscoveryServicePort { get; init; }

    /// <summary>
    /// Defaults to empty, so an instance built without setting Version would not pass V1 validation
    /// if written out as is.
    /// </summary>
    public string Version { get; set; } = string.Empty;

    public string Name { get; init; } = string.Empty;

    public List<string> AddedProviderRoots { get; init; } = new();

    public List<string> AddedProviders { get; init; } = new();

    public List<EndpointData> EndPoints { get; init; } = new();

    public List<EndpointData> ManualEndPoints { get; init; } = new();

    public List<ProviderEndPointData> ProviderEndPoints { get; init; } = new();

    public List<OpenTelemetryEndPointData> TelemetryUris { get; init; } = new();
}
