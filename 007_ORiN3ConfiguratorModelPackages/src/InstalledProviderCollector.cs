/*
 * Empties the installed provider collection, then fills it with what the available providers store
 * returns, running the fetch under the invocation helper's time limit and the caller's token. A
 * timeout or other failure sends a message; cancellation by the caller sends none.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.Packages.Messages;

namespace ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// Reloads the list of providers the remote engine offers into the installed provider collection. A
    /// timeout or failure is reported by message, and the collection is then left empty.
    /// </summary>
    internal class InstalledProviderCollector : IInstalledProviderCollector
    {
        private readonly IMessenger _messenger;
        private readonly IInvocationHelper _invocationHelper;
        private readonly IAvailableProvidersStore _availableProvidersStore;
        private readonly IInstalledProviderCollection _installedProviders;

        public InstalledProviderCollector(IMessenger messenger, IInvocationHelper invocationHelper, IAvailableProvidersStore availableProvidersStore, IInstalledProviderCollection installedProviders)
        {
            _messenger = messenger;
            _invocationHelper = invocationHelper;
            _availableProvidersStore = availableProvidersStore;
            _installedProviders = installedProviders;
        }

        public async Task CollectAsync(CancellationToken cancellationToken)
        {
            // Cleared before the fetch, so a failed or cancelled run leaves the list empty;
            // AddRange is the only step that fills it.
            _installedProviders.Clear();
            await _invocationHelper.InvokeAsync(async (token) =>
            {
                var providers = await _availableProvidersStore.GetAsync(token).ConfigureAwait(false);
                _installedProviders.AddRange(providers);
            }, null, (ex) =>
            {
                // The exception given to this callback is not passed on; the message carries none.
                _messenger.Send<InstalledPackageCollectionTimeoutMessage>(new());
            }, (ex) =>
            {
                _messenger.Send<InstalledPackageCollectionFailedMessage>(new(ex));
            }, cancellationToken).ConfigureAwait(false);
        }
    }
}
