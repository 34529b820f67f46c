/*
 * Exposes the host, port and certificate of the project's ORiN3 entry and opens a remote engine
 * client from its URI and certificate. Every property reads the projects vault again on each
 * access, so it reflects the current project.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.RemoteEngine.Client;
using Design.ORiN3.RemoteEngine.Internal.V1;
using System.Security.Cryptography.X509Certificates;

namespace ORiN3.Configurator.Model.ORiN3s
{
    internal class RemoteEngineGetter : IRemoteEngineGetter
    {
        public RemoteEngineGetter(IProjectsVault projectsVault, IRemoteEngineClientProvider remoteEngineClientProvider)
        {
            _projectsVault = projectsVault;
            _remoteEngineClientProvider = remoteEngineClientProvider;
        }

        public string Host => ORiN3Data.Host;
        public int Port => ORiN3Data.Port;
        public X509Certificate2? Certificate => ORiN3Data.Certificate;

        public async Task<IRemoteEngineInternal> GetAsync(CancellationToken cancellationToken)
        {
            // Creating the client is left to the client provider. The caller receives the client;
            // RemoteEngineManualUriGetter, for example, disposes it with using.
            return await _remoteEngineClientProvider.GetAsync(ORiN3Data.Uri, ORiN3Data.Certificate, cancellationToken).ConfigureAwait(false);
        }


        private IProjectsVault _projectsVault;
        private IRemoteEngineClientProvider _remoteEngineClientProvider;

        /// <summary>
        /// Single throws when the project has no ORiN3 entry or more than one, so every member of
        /// this class needs exactly one entry.
        /// </summary>
        private IORiN3Data ORiN3Data => _projectsVault.GetORiN3Objects().GetORiN3s().Single();
    }
}
