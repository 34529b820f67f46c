namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 認可の効果（許可・拒否）を表します。
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// 指定がないため拒否
        /// </summary>
        ImplicitDeny,

        /// <summary>
        /// 許可
        /// </summary>
        Allow,

        /// <summary>
        /// 拒否
        /// </summary>
        Deny,
    }
}
