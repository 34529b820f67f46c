/*
 * Bundles a provider's path, path kind, configuration and package information.
 */
namespace ORiN3.RemoteEngined.Data;

using ORiN3.Provider.Config;

internal record AvailableProviderInformation(string Path, ProviderPathType PathType, ORiN3ProviderConfig Config, PackageInfo PackageInfo);
