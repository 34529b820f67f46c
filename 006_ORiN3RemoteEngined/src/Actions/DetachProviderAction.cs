/*
 * Detaches an installed provider by path: a provider manager is obtained from the factory, then
 * the path is classified with ProviderManager.IsORiN3ProviderConfigFile and handed to the manager
 * either as a config file to delete or as a provider root directory to delete.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.Factories;
using ORiN3.RemoteEngined.Managers;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    /// <summary>
    /// インストール済みプロバイダを切り離すアクション。
    /// </summary>
    internal class DetachProviderAction : IDetachProviderAction
    {
        /// <summary>
        /// Supplies a provider manager each time ExecuteAsync runs; the action keeps no manager of
        /// its own.
        /// </summary>
        private readonly IProviderManagerFactory providerManagerFactory;
        private readonly IFileSystem fileSystem;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="providerManagerFactory"> <see cref="ProviderManager"/> を作成するファクトリ。</param>
        /// <param name="fileSystem"></param>
        public DetachProviderAction(IProviderManagerFactory providerManagerFactory, IFileSystem fileSystem)
        {
            this.providerManagerFactory = providerManagerFactory;
            this.fileSystem = fileSystem;
        }

        public async Task ExecuteAsync(string path, CancellationToken token = default)
        {
            var providerManager = await providerManagerFactory.CreateProviderManagerAsync(token).ConfigureAwait(false);
            // Anything not recognised as a config file is treated as a provider root directory, so
            // the choice between the two deletions rests entirely on this check.
            if (ProviderManager.IsORiN3ProviderConfigFile(path))
            {
                await providerManager.DeleteProviderConfigAsync(fileSystem.FileInfo.New(path), token).ConfigureAwait(false);
            }
            else
            {
                await providerManager.DeleteProviderRootAsync(fileSystem.DirectoryInfo.New(path), token).ConfigureAwait(false);
            }
        }
    }
}
