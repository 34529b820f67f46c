namespace ORiN3.RemoteEngine.Core.ProviderEnumeration;

/// <summary>
/// Provider一覧を取得する際の検索オプション
/// </summary>
public enum GetAvailableProvidersPathTypeOption
{
    /// <summary>
    /// アタッチされているすべてのProviderを取得する
    /// </summary>
    All = 0,
    /// <summary>
    /// ルートにインストールされているProviderのみを取得する
    /// </summary>
    DefaultOnly = 1,
    /// <summary>
    /// アタッチされているProviderのみを取得する
    /// </summary>
    AttachedOnly = 2,
}
