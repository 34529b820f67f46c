using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace ORiN3.RemoteEngine.Core.Serializers;

/// <summary>
/// A serializer class for performing serialization with masking of sensitive
/// information.
/// </summary>
internal static class SecureDataSerializer
{
    /// <summary>
    /// Serializes the specified object with masking of sensitive information.
    /// </summary>
    /// <typeparam name="T">The type of the object to serialize.</typeparam>
    /// <param name="src">The object to serialize.</param>
    /// <param name="maskKey">The key representing sensitive information.</param>
    /// <returns>The serialized string in JSON format with masking applied.</returns>
    /// <remarks>
    /// The values corresponding to the keys matching the mask key are replaced with
    /// "****", and the updated JSON string is returned.
    /// </remarks>
    public static string Serialize<T>(T src, string maskKey)
    {
        return Serialize(src, new[] { maskKey }, new JsonSerializerOptions());
    }

    /// <summary>
    /// Serializes the specified object with masking of sensitive information.
    /// </summary>
    /// <typeparam name="T">The type of the object to serialize.</typeparam>
    /// <param name="src">The object to serialize.</param>
    /// <param name="maskKey">The key representing sensitive information.</param>
    /// <param name="options">Options to control serialization behavior.</param>
    /// <returns>The serialized string in JSON format with masking applied.</returns>
    /// <remarks>
    /// The values corresponding to the keys matching the mask key are replaced with
    /// "****", and the updated JSON string is returned.
    /// </remarks>
    public static string Serialize<T>(T src, string maskKey, JsonSerializerOptions options)
    {
        return Serialize(src, new[] { maskKey }, options);
    }

    /// <summary>
    /// Serializes the specified object with masking of sensitive information.
    /// </summary>
    /// <typeparam name="T">The type of the object to serialize.</typeparam>
    /// <param name="src">The object to serialize.</param>
    /// <param name="maskKeys">An array of keys representing sensitive information.</param>
    /// <returns>The serialized string in JSON format with masking applied.</returns>
    /// <remarks>
    /// The values corresponding to the keys matching the mask keys are replaced with
    /// "****", and the updated JSON string is returned.
    /// </remarks>
    public static string Serialize<T>(T src, string[] maskKeys)
    {
        return Serialize(src, maskKeys, new JsonSerializerOptions());
    }

    /// <summary>
    /// Serializes the specified object with masking of sensitive information.
    /// </summary>
    /// <typeparam name="T">The type of the object to serialize.</typeparam>
    /// <param name="src">The object to serialize.</param>
    /// <param name="maskKeys">An array of keys representing sensitive information.</param>
    /// <param name="options">Options to control serialization behavior.</param>
    /// <returns>The serialized string in JSON format with masking applied.</returns>
    /// <remarks>
    /// The values corresponding to the keys matching the mask keys are replaced with
    /// "****", and the updated JSON string is returned.
    /// </remarks>
    public static string Serialize<T>(T src, string[] maskKeys, JsonSerializerOptions options)
    {
        // The first pass applies the caller's options, so mask keys must match property names as
        // they appear after any naming policy. The object must serialize to a JSON object: an
        // array or primitive makes this Deserialize throw, and a null src yields null, which
        // Convert cannot enumerate.
        var srcJsonObject = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(
            JsonSerializer.Serialize(src,options));
        // Nested objects are turned into dictionaries so that Mask can recurse into them; leaf
        // values stay as JsonElement.
        var convertedJsonObject = Convert(srcJsonObject);
        var maskedJsonObject = Mask(convertedJsonObject, maskKeys);
        // This second pass uses default options, so settings such as indentation from the caller's
        // options do not reach the returned string.
        return JsonSerializer.Serialize(maskedJsonObject);
    }

    /// <summary>
    /// Converts a dictionary of JSON elements to a dictionary of .NET objects.
    /// </summary>
    /// <param name="src">The source dictionary of JSON elements.</param>
    /// <returns>The dictionary of .NET objects converted from JSON elements.</returns>
    private static Dictionary<string, object> Convert(IDictionary<string, JsonElement> src)
    {
        var result = new Dictionary<string, object>();
        foreach( var x in src )
        {
            if( x.Value.ValueKind == JsonValueKind.Object )
            {
                // ToDictionary throws if an object repeats a property name.
                result[x.Key] = Convert(x.Value.EnumerateObject().ToDictionary(
                    x => x.Name,
                    x => x.Value
                    ));
            }
            else if( x.Value.ValueKind == JsonValueKind.Array )
            {
                // Only object elements are converted. Arrays nested directly inside arrays stay
                // raw elements, so Mask does not look into them.
                result[x.Key] = x.Value.EnumerateArray().Select<JsonElement, object>(element =>
                {
                    if( element.ValueKind != JsonValueKind.Object ) return element;

                    return Convert(element.EnumerateObject().ToDictionary(
                        x => x.Name,
                        x => x.Value
                        ));
                }).ToArray();
            }
            else
            {
                result[x.Key] = src[x.Key];
            }
        }
        return result;
    }

    /// <summary>
    /// Masks sensitive information in the specified dictionary.
    /// </summary>
    /// <param name="src">The source dictionary containing sensitive information.</param>
    /// <param name="maskKeys">An array of keys representing sensitive information.</param>
    /// <returns>The dictionary with sensitive information masked.</returns>
    /// <remarks>
    /// The values corresponding to the keys matching the mask keys are replaced with
    /// "****", and the updated dictionary is returned.
    /// </remarks>
    private static Dictionary<string, object> Mask(IDictionary<string, object> src, string[] maskKeys)
    {
        var result = new Dictionary<string, object>();
        foreach( var x in src )
        {
            // Matching is exact and case-sensitive, and applies at every depth. A matching key
            // hides its whole value, including nested objects or arrays, because this check runs
            // before recursion.
            if( maskKeys.Contains(x.Key) )
            {
                // The replacement is always the JSON string "****", whatever kind of value it
                // replaces.
                result[x.Key] = JsonDocument.Parse(JsonSerializer.Serialize("****")).RootElement;
            }
            else if( x.Value is IDictionary<string, object> dic )
            {
                result[x.Key] = Mask(dic, maskKeys);
            }
            else if( x.Value is object[] arr )
            {
                // Non-object elements pass through unchanged, so only keys inside object elements
                // are masked.
                result[x.Key] = arr.Select(element =>
                {
                    if( element is not IDictionary<string, object> dic ) return element;

                    return Mask(dic, maskKeys);
                }).ToArray();
            }
            else
            {
                result[x.Key] = x.Value;
            }
        }
        return result;
    }
}
