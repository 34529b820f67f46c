using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// 認証、有効化ファイル要素のデータクラス。
    /// </summary>
    internal class PlData : IConfigData
    {
        /// <summary>
        /// 有効化情報データリストのバージョン。
        /// </summary>
        [JsonIgnore]
        public static string CurrentVersion = AuthConfigHelper.GetAuthConfigVersion();
        /// <summary>
        /// 認証、有効化ファイルデータ構造のバージョン。
        /// </summary>
        public string Version { get; set; } = CurrentVersion;

        /// <summary>
        /// ライセンスIDとライセンスパス、パスワードを格納したデータクラスのリスト。
        /// </summary>
        public List<ActivatedLicenseEx> Licenses { get; set; } = new List<ActivatedLicenseEx>();
    }
}
