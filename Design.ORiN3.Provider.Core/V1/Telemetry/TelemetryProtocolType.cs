namespace Design.ORiN3.Provider.Core.V1.Telemetry
{
    /// <summary>
    /// OTLP transport of a telemetry endpoint.
    /// </summary>
    public enum TelemetryProtocolType
    {
        Grpc = 0,
        HttpProtobuf = 1,

        // The same protocols under the names the callers use.
        grpc = Grpc,
        Http = HttpProtobuf,
        HTTP = HttpProtobuf,
        http = HttpProtobuf,
    }
}
