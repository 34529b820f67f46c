/*
 * Asynchronously creates a ProviderManager, returning the concrete class rather than
 * IProviderManager.
 */
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Factories;

internal interface IProviderManagerFactory
{
	Task<ProviderManager> CreateProviderManagerAsync(CancellationToken token);
}
