namespace ORiN3.RemoteEngine.Core.ProviderInstall;

/// <summary>
/// Providerをインストールする機能を提供する
/// </summary>
/// <remarks>
/// このインターフェースにはRootに対するアタッチ処理はなく、RootにインストールされたProviderの状態を更新することしか行わない
/// </remarks>
internal interface IProviderInstaller
{
    /// <summary>
    /// Providerをインストールする
    /// </summary>
    /// <param name="force"></param>
    /// <param name="forceReinstall"></param>
    /// <param name="forceBadSignature"></param>
    /// <param name="forceIncompatibleRuntime"></param>
    /// <param name="data"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task InstallAsync(bool force, bool forceReinstall, bool forceBadSignature, bool forceIncompatibleRuntime, byte[] data, CancellationToken token);

    /// <summary>
    /// Providerをアンインストールする
    /// </summary>
    /// <param name="id"></param>
    /// <param name="version"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task UninstallAsync(string id, string version, CancellationToken token);
}
