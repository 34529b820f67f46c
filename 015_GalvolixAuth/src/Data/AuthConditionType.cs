namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 条件演算子のタイプを表します。
    /// Several callers name the same operator differently; those names are aliases of one value.
    /// </summary>
    public enum AuthConditionType
    {
        /// <summary>
        /// IP アドレス（単一のアドレス、または "アドレス/プレフィックス長" の範囲）に一致
        /// </summary>
        IPAddress,

        /// <summary>
        /// <see cref="IPAddress"/> の別名
        /// </summary>
        Addr = IPAddress,

        /// <summary>
        /// <see cref="IPAddress"/> の別名
        /// </summary>
        IpAddressRange = IPAddress,

        /// <summary>
        /// 文字列が完全に一致
        /// </summary>
        String,

        /// <summary>
        /// <see cref="String"/> の別名
        /// </summary>
        Equals = String,

        /// <summary>
        /// 正規表現に一致
        /// </summary>
        Regex,

        /// <summary>
        /// <see cref="Regex"/> の別名
        /// </summary>
        RegEx = Regex,

        /// <summary>
        /// <see cref="Regex"/> の別名
        /// </summary>
        RegularExpression = Regex,

        /// <summary>
        /// 文字列が前方一致
        /// </summary>
        StartsWith,

        /// <summary>
        /// 日時
        /// </summary>
        DateTime,

        /// <summary>
        /// 期間
        /// </summary>
        Duration,
    }
}
