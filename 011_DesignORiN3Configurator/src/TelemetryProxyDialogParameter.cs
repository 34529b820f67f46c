/*
 * Sealed record that bundles the proxy setting, URI, proxy address and protocol type.
 */
#nullable enable

using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace Design.ORiN3.Configurator;

public sealed record TelemetryProxyDialogParameter(ProxySetting proxySetting, string uriSetting, string proxyAddress, TelemetryProtocolType ProtocolType)
{ }
