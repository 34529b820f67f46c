/*
 * Carries the identity, version, process id, endpoints and install path of a running provider
 * process.
 */
namespace ORiN3.RemoteEngine.Core.ProviderEnumeration
{
    internal record ProviderProcessInformation(Guid Id, string Name, string Version, int Pid, string CreatedTime, string[] EndPoints, string InstallPath, string ProviderId, string[] ActualEndPoints);
}
