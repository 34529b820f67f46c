/*
 * Immutable record that describes one telemetry endpoint: its URI, telemetry kinds, proxy setting
 * and address, protocol, and reserved bytes.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.RemoteEngine.Core.ProviderLaunch;

internal record TelemetryEndpoint(
    string Uri,
    TelemetryTypeFlag TelemetryTypeFlag,
    ProxySetting ProxySetting,
    string ProxyUri,
    TelemetryProtocolType ProtocolType,
    byte[] Reserved) : ITelemetryEndpoint;
