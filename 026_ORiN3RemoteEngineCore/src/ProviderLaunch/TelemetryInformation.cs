/*
 * Immutable record that bundles string key/value telemetry attributes with the array of endpoints
 * they accompany.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.RemoteEngine.Core.ProviderLaunch;

internal record TelemetryInformation(
	IDictionary<string, string> Attributes,
    ITelemetryEndpoint[] Endpoints) : ITelemetryInformation;
