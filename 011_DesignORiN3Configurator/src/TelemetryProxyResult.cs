/*
 * Positional record that implements the proxy setting result interface; its generated properties
 * match each interface member by name.
 */
#nullable enable

using Design.ORiN3.Provider.Core.V1.Telemetry;
using System.Collections.Generic;

namespace Design.ORiN3.Configurator;

public record TelemetryProxyResult(string Uri, KeyValuePair<ProxySetting, string> ProxySetting, string ProxyAddress, TelemetryProtocolType ProtocolType) : ITelemetryProxySettingResult
{ }
