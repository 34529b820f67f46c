namespace Galvolix.Auth
{
    /// <summary>
    /// 許可拒否の評価結果を表します。
    /// </summary>
    public enum AuthorityEffectType
    {
        /// <summary>
        /// まだ評価されていない状態です。
        /// </summary>
        Unknown,

        /// <summary>
        /// 一致する許可がなかったため拒否されます。
        /// </summary>
        ImplicitDeny,

        /// <summary>
        /// 許可されます。
        /// </summary>
        Allow,

        /// <summary>
        /// 明示的に拒否されます。
        /// </summary>
        ExplicitDeny,
    }
}
