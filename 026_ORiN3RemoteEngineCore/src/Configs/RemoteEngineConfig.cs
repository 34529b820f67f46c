using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace ORiN3.RemoteEngine.Core.Configs;

#region Import: ORiN3.Config

/// <summary>
/// RemoteEngineの動作を制御する構造
/// </summary>
/// <param name="Name">RemoteEngineの名前</param>
/// <param name="AddedProviderRoots">Providerルートの追加</param>
/// <param name="AddedProviders">Providerフォルダの追加と上書き</param>
/// <param name="DiscoveryPort">DiscoveryPort</param>
/// <param name="Endpoints">RemoteEnginedエンドポイントのリスト</param>
/// <param name="ManualEndpoints">事前取得済みのRemoteEnginedエンドポイントのリスト</param>
/// <param name="ProviderEndpoints">起動するProviderエンドポイントのリスト</param>
/// <param name="OpenTelemetryEndpoints">想定するOpenTelemetryエンドポイントのリスト</param>
/// <param name="LogLevel">ログレベル</param>
[SuppressMessage("Major Code Smell", "S2344:Enumeration type names should not have \"Flags\" or \"Enum\" suffixes", Justification = "Other rules suppress")]
[SuppressMessage("CPU Usage", "CA1819:Properties should not return arrays", Justification = "This is an information object. It has no state.")]
public record RemoteEngineConfig(string Name, string[] AddedProviderRoots, string[] AddedProviders, int DiscoveryPort, Endpoint[] Endpoints, Endpoint[] ManualEndpoints, ProviderEndpoint[] ProviderEndpoints, OpenTelemetryEndpoint[] OpenTelemetryEndpoints, LogLevel LogLevel);

#endregion Import: ORiN3.Config
