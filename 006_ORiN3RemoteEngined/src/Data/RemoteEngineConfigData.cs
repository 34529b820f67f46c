/*
 * Holds the remote engine configuration that is serialized to JSON: provider roots and files, the
 * main, manual and per-provider endpoints, telemetry URIs, log level and discovery port. Members
 * marked JsonIgnore are computed or static and are not written. The display properties fall back
 * to an http endpoint on all addresses at the default port when no endpoint is configured. Version
 * starts at the current syntax version for newly created instances.
 */
using Microsoft.Extensions.Logging;
using System.Net;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Data
{
    internal class RemoteEngineConfigData : IConfigData
    {
        internal const int DefaultRemoteEngineHttpPort = 7103;
        internal const int DefaultManualHttpPort = 8103;

        /// <summary>
        /// Builds a new instance on each call, so callers can change the result without affecting
        /// later defaults; IPAddress.Any renders as 0.0.0.0.
        /// </summary>
        public static EndpointData GetDefaultEndPointData() => new()
        {
            Protocol = "http",
            IPAddress = IPAddress.Any.ToString(),
            Port = DefaultRemoteEngineHttpPort
        };

        public static EndpointData GetDefaultManualEndPointData() => new()
        {
            Protocol = "http",
            IPAddress = IPAddress.Any.ToString(),
            Port = DefaultManualHttpPort
        };

        /// <summary>
        /// Static and mutable: assigning it changes the default Version only for instances created
        /// afterwards.
        /// </summary>
        [JsonIgnore]
        public static string CurrentVersion = "1";

        [JsonIgnore]
        public IReadOnlyCollection<EndpointData> EndPointsForDisplay
        {
            get
            {
                // An empty list yields a single default endpoint on port 7103 for display only,
                // while the stored list stays empty.
                if (EndPoints.Count != 0)
                    return EndPoints;
                return new[] { GetDefaultEndPointData() };
            }
        }

        [JsonIgnore]
        public IReadOnlyCollection<EndpointData> ManualEndPointsForDisplay
        {
            get
            {
                // Same fallback for manual endpoints, using port 8103.
                if (ManualEndPoints.Count != 0)
                    return ManualEndPoints;
                return new[] { GetDefaultManualEndPointData() };
            }
        }
        /// <summary>
        /// コンフィグの文法バージョン
        /// </summary>
        public string Version { get; set; } = CurrentVersion;

        /// <summary>
        /// RemoteEngineの名称
        /// なんでも良い。
        /// </summary>
        public string Name { get; init; } = "ORiN3RemoteEngine";

        /// <summary>
        /// チェックするプロバイダ設定ファイルの格納先ディレクトリのリスト
        /// </summary>
        public List<string> AddedProviderRoots { get; init; } = new List<string>();

        /// <summary>
        /// 手動で指定したプロバイダの設定ファイルへのパス
        /// 手動で追加したファイルは.remoteengineconfig.json の下に保存する
        /// </summary>
        public List<string> AddedProviders { get; init; } = new List<string>();

        /// <summary>
        /// RemoteEngineのエンドポイント情報
        /// </summary>
        public List<EndpointData> EndPoints { get; init; } = new List<EndpointData>();

        /// <summary>
        /// RemoteEngineの手動リソース取得用のエンドポイント情報
        /// </summary>
        public List<EndpointData> ManualEndPoints { get; init; } = new List<EndpointData>();

        /// <summary>
        /// プロバイダ ごとのエンドポイント情報
        /// </summary>
        public List<ProviderEndPointData> ProviderEndPoints { get; init; } = new List<ProviderEndPointData>();

        /// <summary>
        /// OpenTelemetry エンドポイント情報
        /// </summary>
        public List<OpenTelemetryEndPointData> TelemetryUris { get; init; } = new List<OpenTelemetryEndPointData>();

        /// <summary>
        /// ログ出力レベル (ログ種類をフィルタするときに利用する好きな項目を利用可能)
        /// </summary>
        public LogLevel LogLevel { get; set; } = LogLevel.Information;

        public int DiscoveryServicePort { get; init; } = 30003;
    }
}
