/*
 * Empties the installed framework version collection, then asks a remote engine, fetched for this
 * call, for its runtime version texts and stores those that parse as versions. The work runs
 * through the invocation helper, whose token ends on the caller's cancellation or the helper's
 * time limit. A timeout or other failure sends a message; cancellation by the caller sends none.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.Packages.Messages;

namespace ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// Reads the .NET runtime versions installed on the remote engine's machine into the installed framework
    /// version collection; texts that are no version are skipped. A timeout or failure is reported by message,
    /// and the collection is then left empty.
    /// </summary>
    internal class InstalledFrameworkVersionCollector : IInstalledFrameworkVersionCollector
    {
        private readonly IMessenger _messenger;
        private readonly IInvocationHelper _invocationHelper;
        private readonly IRemoteEngineGetter _remoteEngineGetter;
        private readonly IInstalledFrameworkVersionCollection _installedFrameworkVersions;

        public InstalledFrameworkVersionCollector(IMessenger messenger, IInvocationHelper invocationHelper, IRemoteEngineGetter remoteEngineGetter, IInstalledFrameworkVersionCollection installedFrameworkVersions)
        {
            _messenger = messenger;
            _invocationHelper = invocationHelper;
            _remoteEngineGetter = remoteEngineGetter;
            _installedFrameworkVersions = installedFrameworkVersions;
        }

        public async Task CollectAsync(CancellationToken cancellationToken)
        {
            // Cleared first, so a timeout, failure or cancellation leaves an empty collection
            // rather than the previous result.
            _installedFrameworkVersions.Set([]);
            await _invocationHelper.InvokeAsync(async (token) =>
            {
                // The engine connection is disposed when the lambda ends, after the versions are
                // stored.
                using var remoteEngine = await _remoteEngineGetter.GetAsync(token).ConfigureAwait(false);
                var versionStrings = await remoteEngine.GetInstalledFrameworkVersionsAsync(token).ConfigureAwait(false);
                // Version.TryParse needs at least major.minor: "8.0.1" gives 8.0.1, while "8" or
                // "preview" give null, which OfType drops.
                _installedFrameworkVersions.Set(versionStrings
                    .Select(it => Version.TryParse(it, out var version) ? version : null)
                    .OfType<Version>()
                    .ToArray());
            }, null, (ex) =>
            {
                _messenger.Send<InstalledPackageCollectionTimeoutMessage>(new());
            }, (ex) =>
            {
                _messenger.Send<InstalledPackageCollectionFailedMessage>(new(ex));
            }, cancellationToken).ConfigureAwait(false);
        }
    }
}
