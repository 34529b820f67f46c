/*
 * Uninstalls providers by id or by name, optionally limited to one version. Each call asks the
 * injected factory for a new installer and passes the request to it. No installer is kept between
 * calls, and the same token covers both creating the installer and the uninstall.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.Factories;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    /// <summary>
    /// プロバイダのアンインストールを行うアクション。
    /// </summary>
    internal class UninstallProviderAction : IUninstallProviderAction
    {
        private readonly IProviderInstallerFactory providerInstallerFactory;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="providerInstallerFactory"> <see cref="ProviderInstaller"/> を作成するファクトリ。</param>
        public UninstallProviderAction(IProviderInstallerFactory providerInstallerFactory)
        {
            this.providerInstallerFactory = providerInstallerFactory;
        }

        public async Task UninstallProviderByIdAsync(string id, CancellationToken token)
        {
            // ConfigureAwait(false) lets each continuation run without returning to the caller's
            // synchronization context.
            var providerInstaller = await providerInstallerFactory.CreateProviderInstallerAsync(token).ConfigureAwait(false);
            await providerInstaller.UninstallProviderByIdAsync(id, token).ConfigureAwait(false);
        }

        /// <summary>
        /// The version is passed to the installer unchanged, and matching it is left to the
        /// installer.
        /// </summary>
        public async Task UninstallProviderByIdAsync(string id, string version, CancellationToken token)
        {
            var providerInstaller = await providerInstallerFactory.CreateProviderInstallerAsync(token).ConfigureAwait(false);
            await providerInstaller.UninstallProviderByIdAsync(id, version, token).ConfigureAwait(false);
        }

        public async Task UninstallProviderByNameAsync(string name, CancellationToken token)
        {
            var providerInstaller = await providerInstallerFactory.CreateProviderInstallerAsync(token).ConfigureAwait(false);
            await providerInstaller.UninstallProviderByNameAsync(name, token).ConfigureAwait(false);
        }

        public async Task UninstallProviderByNameAsync(string name, string version, CancellationToken token)
        {
            var providerInstaller = await providerInstallerFactory.CreateProviderInstallerAsync(token).ConfigureAwait(false);
            await providerInstaller.UninstallProviderByNameAsync(name, version, token).ConfigureAwait(false);
        }
    }
}
