using System;

namespace Galvolix.Licract;

/// <summary>
/// アクティベート解除キーの情報を保持するインターフェースです。
/// </summary>
public interface IDeactivationKey
{
    /// <summary>
    /// ライセンスタイプ
    /// </summary>
    public string LicenseType { get; }
    /// <summary>
    /// ライセンスを発行するに用いたID
    /// </summary>
    public string LicenseId { get; }
    /// <summary>
    /// ライセンスのアクティベーションを行う端末に与えるID。
    /// </summary>
    public string UniqueId { get; }
    /// <summary>
    /// ライセンスの対象アプリケーション。
    /// </summary>
    public string TargetApp { get; }
    /// <summary>
    /// アクティベーションキーを発行した日時
    /// </summary>
    public DateTimeOffset CreatedDatetime { get; }
}
