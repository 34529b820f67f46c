/*
 * Lists the active provider processes whose provider name contains a given substring, by fetching
 * every active process from the process manager and filtering the snapshot.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    internal class ListProviderProcessAction : IListProviderProcessAction
    {
        private readonly IProviderProcessManager providerProcessManager;

        public ListProviderProcessAction(IProviderProcessManager providerProcessManager)
        {
            this.providerProcessManager = providerProcessManager;
        }

        public async Task<IReadOnlyCollection<IProviderProcessInfo>> ExecuteAsync(string nameFilter, CancellationToken token)
        {
            var result = await providerProcessManager.GetActiveProviderProcessInfosAsync(token).ConfigureAwait(false);

            // Matching is ordinal and so case-sensitive: filter "Robo" keeps "RoboProvider" but
            // not "roboProvider". An empty filter keeps every process, and a null filter makes
            // Contains throw.
            return result.Where(x => x.ProviderName.Contains(nameFilter, StringComparison.Ordinal)).ToArray();
        }
    }
}
