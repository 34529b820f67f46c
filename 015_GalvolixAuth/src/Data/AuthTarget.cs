namespace Galvolix.Auth.Data
{
    /// <summary>
    /// ターゲット
    /// </summary>
    public class AuthTarget
    {
        /// <summary>
        /// ターゲットタイプ
        /// </summary>
        /// <value>ターゲットタイプ</value>
        public AuthTargetType Type { get; set; }

        /// <summary>
        /// ターゲット名
        /// </summary>
        /// <value>ターゲット名</value>
        public string Name { get; set; } = string.Empty;
    }
}
