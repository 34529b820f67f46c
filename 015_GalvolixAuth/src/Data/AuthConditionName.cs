namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 認可条件の名前（条件の左辺）を表します。
    /// Each name carries the condition types it accepts and its display names; aliases of one
    /// value carry the same attributes.
    /// </summary>
    public enum AuthConditionName
    {
        /// <summary>
        /// 接続してきたクライアントの IP アドレス
        /// </summary>
        [EnableAuthConditionTypes(new[] { AuthConditionType.IPAddress })]
        [AuthConditionDisplayName("default", "Client IP address")]
        DstIpAddress,

        /// <summary>
        /// <see cref="DstIpAddress"/> の別名（既定の認可要素で使用）
        /// </summary>
        [EnableAuthConditionTypes(new[] { AuthConditionType.IPAddress })]
        [AuthConditionDisplayName("default", "Client IP address")]
        Address = DstIpAddress,

        /// <summary>
        /// <see cref="DstIpAddress"/> の別名（移行元の既定の認可要素で使用）
        /// </summary>
        [EnableAuthConditionTypes(new[] { AuthConditionType.IPAddress })]
        [AuthConditionDisplayName("default", "Client IP address")]
        IpAddressEquals = DstIpAddress,

        /// <summary>
        /// 接続を受けた自身の IP アドレス
        /// </summary>
        [EnableAuthConditionTypes(new[] { AuthConditionType.IPAddress })]
        [AuthConditionDisplayName("default", "Local IP address")]
        SelfIpAddress,
    }
}
