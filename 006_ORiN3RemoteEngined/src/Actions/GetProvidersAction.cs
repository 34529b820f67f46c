/*
 * Lists installed providers by obtaining a provider manager from the factory and forwarding the
 * caller's option and token to its GetAvailableProvidersAsync, returning that result unchanged.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Factories;
using ORiN3.RemoteEngined.Managers;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    /// <summary>
    /// インストール済みプロバイダ情報の取得を行うアクション。
    /// </summary>
    internal class GetProvidersAction : IGetProvidersAction
    {
        private readonly IProviderManagerFactory providerManagerFactory;

        /// <summary>
        /// GetProvidersAction コンストラクタ
        /// <param name="providerManagerFactory"> <see cref="ProviderManager"/> を作成するファクトリ。</param>
        /// </summary>
        public GetProvidersAction(IProviderManagerFactory providerManagerFactory)
        {
            this.providerManagerFactory = providerManagerFactory;
        }

        /// <summary>
        /// インストール済みプロバイダ情報の取得を行うアクション。
        /// </summary>
        public async Task<GetAvailableProvidersResult> ExecuteAsync(GetAvailableProvidersOption option, CancellationToken token)
        {
            // The action holds no manager of its own; one is requested from the factory on each
            // call, and any filtering described by option is applied entirely by the manager.
            var providerManager = await providerManagerFactory.CreateProviderManagerAsync(token).ConfigureAwait(false);
            return await providerManager.GetAvailableProvidersAsync(option, token).ConfigureAwait(false);
        }
    }
}
