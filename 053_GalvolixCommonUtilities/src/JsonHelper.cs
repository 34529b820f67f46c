using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.CommonUtilities
{
    /// <summary>
    /// One set of System.Text.Json options for the JSON the programs pass to each other (provider
    /// configs, authority JSON): camelCase names and enums as strings on writing; on reading, names
    /// in any case, numbers or strings for enums, comments and trailing commas allowed.
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            Converters = { new JsonStringEnumConverter() },
        };

        public static string Serialize<T>(T value)
        {
            return JsonSerializer.Serialize(value, _options);
        }

        /// <summary>
        /// Gives null for the JSON literal null; malformed JSON throws JsonException.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, _options);
        }
    }
}
