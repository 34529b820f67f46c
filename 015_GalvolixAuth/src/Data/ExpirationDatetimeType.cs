namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 期限切れ日時のタイプを表します。
    /// Several callers name "never expires" differently; those names are aliases of one value.
    /// </summary>
    public enum ExpirationDatetimeType
    {
        /// <summary>
        /// 無期限
        /// </summary>
        Perpetual,

        /// <summary>
        /// <see cref="Perpetual"/> の別名
        /// </summary>
        None = Perpetual,

        /// <summary>
        /// <see cref="Perpetual"/> の別名
        /// </summary>
        Unlimited = Perpetual,

        /// <summary>
        /// <see cref="Perpetual"/> の別名
        /// </summary>
        IndefinitePeriodLocking = Perpetual,

        /// <summary>
        /// 絶対日時（ISO 8601）
        /// </summary>
        Absolute,

        /// <summary>
        /// 作成日時からの相対時間（0.1 秒単位）
        /// </summary>
        Relative,
    }
}
