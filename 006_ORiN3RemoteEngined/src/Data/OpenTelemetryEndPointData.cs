using System;
using System.Security.Policy;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// OpenTelemetryエンドポイント設定情報データクラス
    /// </summary>
    internal class OpenTelemetryEndPointData
    {
        /// <summary>
        /// エンドポイント
        /// </summary>
        public string Uri { get; init; } = string.Empty;

        /// <summary>
        /// メトリクスの有効無効
        /// </summary>
        public bool Metrics { get; init; } = true;

        /// <summary>
        /// ログの有効無効
        /// </summary>
        public bool Log { get; init; } = true;

        /// <summary>
        /// トレースの有効無効
        /// </summary>
        public bool Trace { get; init; } = true;

        /// <summary>
        /// プロキシ情報
        /// </summary>
        public ProxySettingData Proxy { get; init; } = new ProxySettingData();

        /// <summary>
        /// プロトコル
        /// </summary>
        public string Protocol { get; init; } = string.Empty;
    }
}
