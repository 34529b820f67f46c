using System.Text.Json.Serialization;

namespace Galvolix.Licract;

/// <summary>
/// ライセンスタイプ
/// </summary>
public static class ActivationLicenseType
{
    /// <summary>
    /// 使い捨て
    /// </summary>
    public static readonly string Onetime = "onetime";
    /// <summary>
    /// 使い回しを一定期間無効化する。
    /// </summary>
    public static readonly string Network = "network";
}
