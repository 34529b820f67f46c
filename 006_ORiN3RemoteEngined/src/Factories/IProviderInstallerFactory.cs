/*
 * Asynchronously builds a ProviderInstaller; the token can cancel the build.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Factories;

internal interface IProviderInstallerFactory
{
	Task<ProviderInstaller> CreateProviderInstallerAsync(System.Threading.CancellationToken token);
}
