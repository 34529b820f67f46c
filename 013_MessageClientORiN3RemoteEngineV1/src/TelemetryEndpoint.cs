/*
 * Positional record implementing ITelemetryEndpoint with target URI, telemetry flags, proxy
 * settings and protocol; generated equality compares Reserved by reference.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace Message.Client.ORiN3.RemoteEngine.V1
{
    public record TelemetryEndpoint
    (
        string Uri, 
        TelemetryTypeFlag TelemetryTypeFlag,
        ProxySetting ProxySetting,
        string ProxyUri, 
        TelemetryProtocolType ProtocolType, 
        byte[] Reserved
    )
        : ITelemetryEndpoint
    {
    }
}
