/*
 * Installs a provider from a gzip package held in memory: an installer is obtained from the
 * factory, and the four override flags, the package bytes and the token are passed straight to its
 * InstallProviderAsync, whose resulting provider configuration is returned.
 */
using ORiN3.Provider.Config;
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.Factories;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    /// <summary>
    /// プロバイダのインストールを行うアクション。
    /// </summary>
    internal class InstallProviderAction : IInstallProviderAction
    {
        /// <summary>
        /// Source of the installer that carries out the installation; this action adds no checks of
        /// its own.
        /// </summary>
        private readonly IProviderInstallerFactory providerInstallerFactory;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="providerInstallerFactory"> <see cref="ProviderInstaller"/> を作成するファクトリ。</param>
        public InstallProviderAction(IProviderInstallerFactory providerInstallerFactory)
        {
            this.providerInstallerFactory = providerInstallerFactory;
        }

        /// <summary>
        /// プロバイダのインストールを行うアクション。
        /// </summary>
        /// <param name="force">再インストール時、インストール先にプロバイダが存在しても上書きを行う。</param>
        /// <param name="forceReinstall">同じバージョンのプロバイダを強制的に再インストールする。
        ///                             Provider manager は、同名かつ同バージョンのプロバイダがすでにAttachされている場合に、
        ///                             再インストールならば詰むことを防ぐため\"forceReinstall\":trueで未然に防ぐ必要がある。</param>
        /// <param name="forceBadSignature">Provider manager は以下の場合にセキュリティ的に異常と判断してインストールを行わない。
        ///                             * ORiN3Provider.signの検証に失敗した場合
        ///                             * 未知の公開鍵で署名されている場合
        ///                             未知の公開鍵で署名されているプロバイダであっても、"forceBadSignature":trueならばインストールを行う。
        ///                             盗聴やなりすましのリスクだけでなく、Providerのバグによりシステムに重大な障害を及ぼす場合もあり得るため、
        ///                             特別な理由が無い限りは使用しない。</param>
        /// <param name="forceIncompatibleRuntime">ProviderのターゲットRuntime名がリモートエンジンのターゲットRuntime名と一致していなければ、
        ///                             プロバイダインストール時にエラーになる。このオプションが\"forceIncompatibleRuntime\":trueの状態でインストールされた場合、
        ///                             リモートエンジンのER.ERLogにWarning扱いで出力される」}</param>
        /// <param name="bytes">\"Content-Type\":\"application/x-gzip\"のBody部にgzipをそのまま流し込む。</param>
        /// <param name="cancellationToken">キャンセルトークン</param>
        public async Task<ORiN3ProviderConfig> ExecuteAsync(bool force, bool forceReinstall, bool forceBadSignature, bool forceIncompatibleRuntime, byte[] bytes, CancellationToken cancellationToken)
        {
            // An installer is requested on every call and awaited before installation starts, so
            // the token also covers its creation.
            var providerInstaller = await providerInstallerFactory.CreateProviderInstallerAsync(cancellationToken).ConfigureAwait(false);
            // All four flags are booleans passed positionally in declaration order; swapping
            // adjacent arguments here would silently change which check is overridden, for example
            // turning forceBadSignature into forceReinstall.
            return await providerInstaller.InstallProviderAsync(force, forceReinstall, forceBadSignature, forceIncompatibleRuntime, bytes, cancellationToken).ConfigureAwait(false);
        }
    }
}
