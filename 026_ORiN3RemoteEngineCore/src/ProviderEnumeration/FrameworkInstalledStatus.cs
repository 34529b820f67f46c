namespace ORiN3.RemoteEngine.Core.ProviderEnumeration;

/// <summary>
/// Providerが利用するフレームワークのインストール状況を表す値
/// </summary>
public enum FrameworkInstalledStatus
{
    /// <summary>
    /// インストール済み
    /// </summary>
    Installed = 0,

    /// <summary>
    /// 未インストール
    /// </summary>
    NotInstalled = 1,

    /// <summary>
    /// インストール状況を確認できなかった
    /// </summary>
    Unknown = 2,
}
