using Galvolix.Auth.Data;

namespace ORiN3.RemoteEngine.Core.Authority;

/// <summary>
/// AuthorityDataにライセンスIDを追加
/// </summary>
internal class GetAuthoritiesResult: AuthorityData
{
    /// <summary>
    /// ライセンス認証に失敗した場合にtrue
    /// </summary>
    internal bool AuthorizationFailedLicense { get; set; } = false;

    /// <summary>
    /// 認証履歴のストアに使用されているライセンスのID。<br/>
    /// Read API以外では、ライセンス解除履歴/ライセンス削除履歴を除いて常に空である。
    /// </summary>
    internal string LicenseId { get; set; } = string.Empty;
}
