using Galvolix.Auth.Data;

namespace Galvolix.Licract;

/// <summary>
/// ライセンスに関する情報を保持するクラスです。
/// </summary>
public class License
{
    /// <summary>
    /// ライセンスで許可する認証情報(Galvolix.Authの機能)
    /// </summary>
    public AuthorityData[] Authorities { get; set; } = [];
}
