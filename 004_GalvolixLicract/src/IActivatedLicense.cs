using System;
using System.Collections.Generic;

namespace Galvolix.Licract;
/// <summary>
/// アクティブ化したライセンスの情報を保持するインターフェースです。
/// </summary>
public interface IActivatedLicense
{
    /// <summary>
    /// アクティベートに利用したActivationKeyのId
    /// ライセンスの作成者のみが参照します。
    /// </summary>
    public string ActivationKeyId { get; }
    /// <summary>
    /// Keyから読み取ったライセンスのリクエストの表示名
    /// </summary>
    public Dictionary<string, string> DisplayName { get; }
    /// <summary>
    /// ライセンスの有効期限
    /// </summary>
    public DateTimeOffset ExpirationDatetime { get; }
    /// <summary>
    /// ライセンスに記載された内容
    /// </summary>
    public License License { get; }
    /// <summary>
    /// アクティベーション生成時のライセンスId
    /// </summary>
    public string LicenseId { get; }
    /// <summary>
    /// アクティベーションキー読み込み時の取得したライセンスの表示名
    /// </summary>
    public string Name { get; }
    /// <summary>
    /// アクティベーション生成時のライセンスの対象となるアプリケーション。
    /// </summary>
    public string TargetApp { get; }
    /// <summary>
    /// アクティベーション生成時のライセンスの対象となる端末番号。
    /// </summary>
    public string UniqueId { get; }
    /// <summary>
    /// ライセンスが無効化はユーザー操作できるかどうか
    /// </summary>
    public bool IsDeactivatable { get; }
}
