/*
 * Pairs a URI string with an optional telemetry ProxySetting that may be null.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.RemoteEngined.Data
{
    internal class ProxySettingData
    {
        public string Uri { get; init; } = string.Empty;

        public ProxySetting? Setting { get; init; }
    }
}
