/*
 * Lists provider processes filtered by name, returning the results together with any errors
 * collected.
 */
using ORiN3.RemoteEngine.Exceptions;

namespace ORiN3.RemoteEngine.Core.ProviderEnumeration;

interface IProviderProcessEnumerator
{
    Task<(ProviderProcessInformation[] Values, RemoteEngineException[] Errors)> ListProviderProcessAsync(string nameFilter, CancellationToken token);
}
