namespace ORiN3.RemoteEngine.Core.ProviderEnumeration;

/// <summary>
/// Providerがインストールされているパスの種類を表す値
/// </summary>
public enum ProviderPathType
{
    /// <summary>
    /// デフォルトのインストールパス配下にインストールされている
    /// </summary>
    DefaultRoot = 0,
    /// <summary>
    /// レジストリに設定されたアタッチパス配下にインストールされている
    /// </summary>
    AttachedRoot = 1,
    /// <summary>
    /// レジストリに設定されたアタッチパス(ファイル指定)にインストールされている
    /// </summary>
    AttachedFile = 2,
}
