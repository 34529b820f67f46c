
/*
 * Immutable record holding one provider's details, with value-based equality from the record type.
 */
namespace ORiN3.RemoteEngine.Core.ProviderEnumeration;

internal record ProviderInformation(
    string Config,
    string Path,
    ProviderPathType PathType,
    PackageInformation PackageInformation,
    FrameworkInstalledStatus FrameworkInstalled);
