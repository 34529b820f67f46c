/*
 * Holds a provider's endpoint address as a string and the certificate information for reaching it.
 */
using System.Net;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// プロバイダエンドポイントデータクラス
    /// </summary>
    public class ProviderEndPointData
    {
        /// <summary>
        /// Parsed again on every read and left out of JSON; with the default empty or any malformed
        /// string, IPAddress.Parse throws rather than returning null.
        /// </summary>
        [JsonIgnore]
        public IPAddress IPAddressObject => System.Net.IPAddress.Parse(this.IPAddress);
        /// <summary>
        /// IP address
        /// </summary>
        public string IPAddress { get; init; } = string.Empty;

        /// <summary>
        /// プロバイダ証明書のバイナリと持つパスワード情報。きめられた書式で記載される。
        /// </summary>
        public string Pfx { get; init; } = string.Empty;
    }
}
