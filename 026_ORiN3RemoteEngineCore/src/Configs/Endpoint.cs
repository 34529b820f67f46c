namespace ORiN3.RemoteEngine.Core.Configs;

/// <summary>Kestrelのリッスンエンドポイント情報</summary>
public record Endpoint(string Protocol, string IPAddress, int Port, string Pfx, bool EnableClientAuthentication);
