using System.Text.Json;
using ORiN3.Provider.Config;

namespace ORiN3.Provider.Core.Auth;

/// <summary>
/// Builds the "Context" start-up extension of a provider: the provider it is for and the values of the call that
/// started it (for example "SrcIpAddress", "DstIpAddress"), as JSON:
/// <c>{"uniqueId":"…","version":"…","values":{"SrcIpAddress":"127.0.0.1",…}}</c>.
/// </summary>
public class ContextDataBuilder
{
    private readonly ORiN3ProviderConfig _providerConfig;
    private readonly Dictionary<string, string> _values = [];

    /// <param name="providerConfig">The config of the provider the data is for.</param>
    public ContextDataBuilder(ORiN3ProviderConfig providerConfig)
    {
        _providerConfig = providerConfig;
    }

    /// <summary>
    /// Sets a value; a key added again keeps the last value.
    /// </summary>
    public ContextDataBuilder Add(string key, string value)
    {
        _values[key] = value;
        return this;
    }

    /// <summary>
    /// The JSON of the provider and the values set.
    /// </summary>
    public string Build()
    {
        return JsonSerializer.Serialize(new ContextData(_providerConfig.UniqueId, _providerConfig.Version, _values), AuthDataBuilder.JsonOptions);
    }

    private record ContextData(string UniqueId, string Version, Dictionary<string, string> Values);
}
