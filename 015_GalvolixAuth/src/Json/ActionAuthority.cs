using System.Collections.Generic;

namespace Galvolix.Auth.Json
{
    /// <summary>
    /// action authority model クラス
    /// </summary>
    internal class ActionAuthority
    {
        /// <summary>
        /// 許可・拒否
        /// </summary>
        public string Effect { get; set; } = string.Empty;

        /// <summary>
        /// 操作
        /// </summary>
        public string Action { get; set; } = string.Empty;

        /// <summary>
        /// 条件
        /// </summary>
        public List<MCondition> Condition { get; set; } = new List<MCondition>();

        /// <summary>
        /// スコープ配列
        /// </summary>
        public List<MScope> Scopes { get; set; } = new List<MScope>();
    }
}
