namespace Galvolix.Auth.Json
{
    /// <summary>
    /// Each license adds four claims that share type names with every other license, grouped only
    /// by their order.
    /// </summary>
    internal class License
    {
        /// <summary>
        /// ライセンス形式ID
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// ライセンス形式タイプ/名称
        /// </summary>
        public string Type { get; set; } = string.Empty;

        /// <summary>
        /// ライセンス形式数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// ライセンス有効期限
        /// </summary>
        public string EndTime { get; set; } = string.Empty;
    }
}
