using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Galvolix.Auth.Condition;

namespace Galvolix.Auth.Data
{
    /// <summary>
    /// Relative expirations are measured from CreatedDatetime, so its MinValue default must be
    /// replaced for those to mean anything.
    /// </summary>
    public class AuthorityData
    {
        /// <summary>
        /// 認可名：認可名は認可の連番名です。
        /// </summary>
        /// <value>認可名</value>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// アクションタイプ
        /// </summary>
        /// <value>アクションタイプ</value>
        public ActionType ActionType { get; set; } = ActionType.ImplicitDeny;

        /// <summary>
        /// 認可タイプ：認可タイプは認可要素のAuthorityタイプを示します。
        /// </summary>
        /// <value>認可タイプ</value>
        public AuthorityType AuthorityType { get; set; } = AuthorityType.Authority;

        /// <summary>
        /// 認可作成日時
        /// </summary>
        /// <value>認可作成日時</value>
        public DateTimeOffset CreatedDatetime { get; set; } = DateTimeOffset.MinValue;

        /// <summary>
        /// many - one するコンテキストを知っていれば同じキャッシュを再利用できる、異なる場合はキャッシュサーバにアクセスする
        /// </summary>
        /// <value>認可データのバージョン</value>
        public string Version { get; set; } = string.Empty;

        /// <summary>
        /// 認可要素の期限切れ日時：ISO8601で interval、period、date、datetime のいずれかでデータを指定します。
        /// </summary>
        /// <value>認可要素の期限切れ日時</value>
        public ExpirationDatetime ExpirationDatetime { get; set; } = new ExpirationDatetime();

        /// <summary>
        /// 条件リスト
        /// </summary>
        /// <value>条件リスト</value>
        public AuthCondition[] Conditions { get; set; } = new AuthCondition[0];

        /// <summary>
        /// インスタンス間で表現方法が差異が生じないように、ISO7061 に準拠した UTC 時刻のみを利用
        /// </summary>
        /// <value>認可要素の期限切れ日時が絶対時間か否かの真偽値を含むタプル</value>
        [JsonIgnore]
        public (DateTimeOffset Date, bool IsExclude) AbsoluteExpirationDateTime => ConditionUtil.GetAbsoluteExpirationDateTime(ExpirationDatetime, CreatedDatetime);

        /// <summary>
        /// ターゲットリスト
        /// </summary>
        /// <value>ターゲットリスト</value>
        public AuthTarget[] Targets { get; set; } = new AuthTarget[0];

        /// <summary>
        /// アクションメソッドリスト
        /// </summary>
        /// <value>アクションメソッドリスト</value>
        public string[] Methods { get; set; } = new string[0];

        /// <summary>
        /// 認可プロパティリスト
        /// </summary>
        /// <value>認可プロパティリスト</value>
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// 期間は round-trip できる
        /// </summary>
        public static readonly string DateTimeFormat = "yyyy-MM-ddTHH:mm:ssK";
    }
}
