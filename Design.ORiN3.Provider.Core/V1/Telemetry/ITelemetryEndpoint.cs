namespace Design.ORiN3.Provider.Core.V1.Telemetry
{
    /// <summary>
    /// One telemetry export target.
    /// </summary>
    public interface ITelemetryEndpoint
    {
        string Uri { get; }

        TelemetryTypeFlag TelemetryTypeFlag { get; }

        ProxySetting ProxySetting { get; }

        /// <summary>
        /// Used when ProxySetting is UseSpecifiedProxy.
        /// </summary>
        string ProxyUri { get; }

        TelemetryProtocolType ProtocolType { get; }

        byte[] Reserved { get; }
    }
}
