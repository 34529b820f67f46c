using System.Collections.Generic;

namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 防御対象リソース
    /// </summary>
    public class AuthResource
    {
        /// <summary>
        /// 対象名
        /// </summary>
        /// <value>対象名</value>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// 対象種別
        /// </summary>
        /// <value>対象種別</value>
        public AuthorityType Type { get; set; } = AuthorityType.Authority;

        /// <summary>
        /// 表示名
        /// </summary>
        /// <value>表示名</value>
        public Dictionary<string, string> DisplayName { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// 対象のメソッド
        /// </summary>
        /// <value>対象のメソッド</value>
        public string[] Methods { get; set; } = new string[0];

        /// <summary>
        /// 使用可能な条件
        /// </summary>
        /// <value>使用可能な条件</value>
        public AuthConditionSource[] Conditions { get; set; } = new AuthConditionSource[0];
    }
}
