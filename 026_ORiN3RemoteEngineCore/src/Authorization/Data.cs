/*
 * JSON-mapped authority records, with property names taken from the JsonPropertyName attributes
 * rather than the C# names.
 */
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngine.Core.Authorization;

/// <summary>
/// Destination(サーバー側) IPアドレスチェック
/// </summary>
internal record DstIpCondition(
    [property: JsonPropertyName("ipAddress")]
    string IPAddress);

/// <summary>
/// The "conditions" JSON property maps to one IP condition object, not an array.
/// </summary>
internal record UserAuthority(
    [property: JsonPropertyName("effect")]
    string Effect,
    [property: JsonPropertyName("conditions")]
    DstIpCondition DstIpCondition);
