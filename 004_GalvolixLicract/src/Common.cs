/*
 * Provides the one JsonSerializerOptions instance used by every key creator and reader, so keys
 * are written and read with the same camelCase names and string enums.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Licract;
internal static class Common
{
    private static readonly object _lock = new();
    private static JsonSerializerOptions? _jsonSerializerOptions;
    public static JsonSerializerOptions JsonSerializerOptions
    {
        get
        {
            // The lock makes sure the instance is created only once, even on a first access from
            // several threads.
            lock (_lock)
            {
                if (_jsonSerializerOptions == null)
                {
                    _jsonSerializerOptions = new JsonSerializerOptions()
                    {
                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                    };
                    _jsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
                }

                return _jsonSerializerOptions;
            }
        }
    }
}
