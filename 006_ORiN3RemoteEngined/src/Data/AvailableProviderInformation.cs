namespace ORiN3.RemoteEngined.Data;

using ORiN3.Provider.Config;
using static ORiN3.RemoteEngined.Core.DirectoryHelper;

internal record AvailableProviderInformation(string Path, ProviderPathType PathType, ORiN3ProviderConfig Config, PackageInfo PackageInfo);
