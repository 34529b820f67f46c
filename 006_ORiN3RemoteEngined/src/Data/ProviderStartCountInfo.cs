namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// プロバイダの起動回数情報設定データ。
    /// </summary>
    /// <param name="ProviderId">プロバイダのID</param>
    /// <param name="ProviderVersion">プロバイダのバージョン</param>
    internal record class ProviderStartCountInfo(string ProviderId, string ProviderVersion)
    {
        /// <summary>
        /// プロバイダの起動回数
        /// </summary>
        public int Count { get; set; }
    }
}
