/*
 * Reports where providers are looked up: the local provider directory, plus the provider roots and
 * individual providers added in the configuration file. The configuration file is created first if
 * it is absent, so that reading it afterwards has something to read.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    internal class ListProviderPathAction : IListProviderPathAction
    {
        private readonly ReConfigFileManager reConfigFileManager;
        private readonly ILocalFileSupplier localFileSupplier;

        public ListProviderPathAction(ReConfigFileManager reConfigFileManager, ILocalFileSupplier localFileSupplier)
        {
            this.reConfigFileManager = reConfigFileManager;
            this.localFileSupplier = localFileSupplier;
        }

        public async Task<ProviderPaths> ExecuteAsync(CancellationToken cancellationToken)
        {
            //いずれにせよ返値を作らないといけないのでチェック不要
            await reConfigFileManager.CreateIfNotExistsAsync(cancellationToken).ConfigureAwait(false);
            var config = await reConfigFileManager.ReadAsync(cancellationToken).ConfigureAwait(false);

            // Added roots come before added providers in the list, and each is turned into a full
            // path by PathEx.GetFullPathFromAssemblyPath; duplicates are kept because nothing
            // filters them.
            return new ProviderPaths(
                localFileSupplier.GetProviderDirectory().FullName,
                config.AddedProviderRoots.Concat(config.AddedProviders).Select(PathEx.GetFullPathFromAssemblyPath).ToList()
                );

        }
    }
}
