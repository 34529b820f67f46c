namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 条件
    /// </summary>
    public class AuthCondition
    {
        /// <summary>
        /// 条件名
        /// </summary>
        /// <value>条件名</value>
        public AuthConditionName Name { get; set; }

        /// <summary>
        /// 条件タイプ
        /// </summary>
        /// <value>条件タイプ</value>
        public AuthConditionType Type { get; set; }

        /// <summary>
        /// 条件値
        /// </summary>
        /// <value>条件値</value>
        public string Value { get; set; } = string.Empty;
    }
}
