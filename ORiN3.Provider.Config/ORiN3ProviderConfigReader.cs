using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.Provider.Config;

/// <summary>
/// Reads a provider config (the JSON of a <c>.orin3providerconfig</c> file) as it stands.
/// </summary>
public static class ORiN3ProviderConfigReader
{
    /// <summary>
    /// The options the config is written and read with: camelCase names (read in any case), enums as strings,
    /// comments and trailing commas allowed.
    /// </summary>
    internal static readonly JsonSerializerOptions Options = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        AllowTrailingCommas = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        Converters = { new JsonStringEnumConverter() },
    };

    /// <summary>
    /// Reads a config file.
    /// </summary>
    /// <exception cref="JsonException">The file holds no config.</exception>
    public static async Task<ORiN3ProviderConfig> ReadAsync(FileInfo file, CancellationToken cancellationToken = default)
    {
        using var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
        return await JsonSerializer.DeserializeAsync<ORiN3ProviderConfig>(stream, Options, cancellationToken).ConfigureAwait(false)
            ?? throw new JsonException($"The file holds no provider config. [Path={file.FullName}]");
    }

    /// <summary>
    /// Reads a config from its JSON text.
    /// </summary>
    /// <exception cref="JsonException">The text holds no config.</exception>
    public static Task<ORiN3ProviderConfig> ReadAsync(string json, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(json);
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromResult(JsonSerializer.Deserialize<ORiN3ProviderConfig>(json, Options)
            ?? throw new JsonException("The text holds no provider config."));
    }
}
