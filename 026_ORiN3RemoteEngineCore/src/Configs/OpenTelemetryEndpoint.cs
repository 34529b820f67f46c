using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.RemoteEngine.Core.Configs;

/// <summary>OpenTelemetryのエンドポイント情報</summary>
public record OpenTelemetryEndpoint(string Uri, bool Metrics, bool Log, bool Trace, ProxySettingData Proxy, TelemetryProtocolType ProtocolType);
