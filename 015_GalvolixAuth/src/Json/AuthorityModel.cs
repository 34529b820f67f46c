using System.Collections.Generic;

namespace Galvolix.Auth.Json
{
    /// <summary>
    /// Claim Authority Model
    /// </summary>
    internal class AuthorityModel
    {
        /// <summary>
        /// テナントID
        /// </summary>
        public string TenantId { get; set; } = string.Empty;

        /// <summary>
        /// ライセンスマスタコレクション
        /// </summary>
        public List<License> Licenses { get; set; } = new List<License>();

        /// <summary>
        /// 許可・拒否コレクション
        /// </summary>
        public List<ActionAuthority> Authorities { get; set; } = new List<ActionAuthority>();
    }
}
