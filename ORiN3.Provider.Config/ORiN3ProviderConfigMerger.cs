namespace ORiN3.Provider.Config;

/// <summary>
/// Reads a <c>.orin3providerconfig</c> file and merges it with the defaults: what the file gives is kept, and
/// what it leaves out (or sets to null) is filled from the defaults:
/// <list type="bullet">
/// <item><see cref="ORiN3ProviderConfig.ActualProviderName"/>: the file name of <see cref="ORiN3ProviderConfig.ProviderPath"/> without extension,</item>
/// <item><see cref="ORiN3ProviderConfig.ClassInfos"/> and <see cref="ORiN3ProviderConfig.Scripts"/>: none,</item>
/// <item><see cref="ORiN3ProviderConfig.Manual"/> and <see cref="ORiN3ProviderConfig.License"/>: none.</item>
/// </list>
/// <see cref="ORiN3ProviderConfig.UniqueId"/>, <see cref="ORiN3ProviderConfig.Version"/> and
/// <see cref="ORiN3ProviderConfig.ProviderPath"/> have no default: the callers check them.
/// </summary>
public class ORiN3ProviderConfigMerger
{
    /// <summary>
    /// Reads the file and fills what it leaves out from the defaults.
    /// </summary>
    /// <param name="file">The <c>.orin3providerconfig</c> file.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The merged config.</returns>
    public async Task<ORiN3ProviderConfig> MergeAsync(FileInfo file, CancellationToken cancellationToken = default)
    {
        var config = await ORiN3ProviderConfigReader.ReadAsync(file, cancellationToken).ConfigureAwait(false);

        if (string.IsNullOrEmpty(config.ActualProviderName) && !string.IsNullOrEmpty(config.ProviderPath))
        {
            config.ActualProviderName = Path.GetFileNameWithoutExtension(config.ProviderPath.Replace('\\', '/'));
        }

        config.ClassInfos ??= [];
        config.Scripts ??= [];
        config.Manual ??= [];
        config.License ??= [];

        return config;
    }
}
