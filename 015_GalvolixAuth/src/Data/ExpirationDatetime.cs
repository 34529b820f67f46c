namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 有効期限 / 日時
    /// </summary>
    public class ExpirationDatetime
    {
        /// <summary>
        /// 期限切れ日時タイプ
        /// </summary>
        /// <value>期限切れ日時タイプ</value>
        public ExpirationDatetimeType Type { get; set; } = ExpirationDatetimeType.Perpetual;

        /// <summary>
        /// 期限切れ日時を ISO 8601 で表した文字列
        /// </summary>
        /// <value>期限切れ日時</value>
        public string Value { get; set; } = string.Empty;
    }
}
