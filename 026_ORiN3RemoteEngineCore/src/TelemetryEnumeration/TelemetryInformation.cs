namespace ORiN3.RemoteEngine.Core.TelemetryEnumeration
{
    /// <summary>
    /// テレメトリ情報
    /// </summary>
    internal record TelemetryInformation(string Uri, bool Log, bool Metrics, bool Trace, Design.ORiN3.Provider.Core.V1.Telemetry.ProxySetting ProxySetting, string ProxyUri, Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryProtocolType ProtocolType);
}
