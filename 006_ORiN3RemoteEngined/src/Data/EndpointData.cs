/*
 * Describes a listening endpoint and derives a parsed address and a URI from its string fields.
 */
namespace ORiN3.RemoteEngined.Data;

using System;
using System.Net;
using System.Text.Json.Serialization;

internal class EndpointData
{
    public string Protocol { get; init; } = string.Empty;

    public string IPAddress { get; init; } = string.Empty;

    public int Port { get; init; }

    [JsonIgnore]
    public System.Net.IPAddress IPAddressObject => System.Net.IPAddress.Parse(IPAddress);

    [JsonIgnore]
    public string Uri => new UriBuilder(Protocol, IPAddress, (Port == 0) ? -1 : Port).ToString();

    public bool EnableClientAuthentication { get; init; }

    public string Pfx { get; init; } = string.Empty;
}
