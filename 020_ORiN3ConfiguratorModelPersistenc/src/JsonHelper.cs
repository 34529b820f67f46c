using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.Configurator.Model.Persistence
{
    /// <summary>
    /// Provides utilities for JSON serialization and deserialization using System.Text.Json.
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// The UTF-8 byte order mark bytes. Nothing else in this class reads them.
        /// </summary>
        private static readonly byte[] _utf8Bom = new byte[]
        {
            0xef, 0xbb, 0xbf,
        };

        /// <summary>
        /// Trailing commas and comments are accepted on read, so hand-edited settings files still
        /// load. These options become read-only after first use.
        /// </summary>
        private JsonSerializerOptions _serializerOptions { get; set; } = new JsonSerializerOptions
        {
            AllowTrailingCommas = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            ReadCommentHandling = JsonCommentHandling.Skip,
            WriteIndented = true,
        };

        /// <summary>
        /// Serializes the specified value to a JSON string.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The value to serialize.</param>
        /// <returns>A JSON string representation of the object.</returns>
        public string Serialize<T>(T value)
        {
            return JsonSerializer.Serialize(value, _serializerOptions);
        }

        /// <summary>
        /// Deserializes the specified JSON string into an object of the specified type.
        /// </summary>
        /// <typeparam name="T">The type to deserialize the JSON into.</typeparam>
        /// <param name="text">The JSON string to deserialize.</param>
        /// <returns>A deserialized object instance of the specified type.</returns>
        public T? Deserialize<T>(string text)
        {
            // Property names are matched with camelCase. Matching stays case-sensitive because
            // PropertyNameCaseInsensitive is not set.
            return JsonSerializer.Deserialize<T>(text, _serializerOptions);
        }

        /// <summary>
        /// Adds custom JSON converters to the serializer options.
        /// </summary>
        /// <param name="converters">The list of converters to add.</param>
        public void AddConverters(List<JsonConverter> converters)
        {
            // Converters are appended in list order. For a given type, System.Text.Json uses the
            // first converter that can convert it, so an earlier entry wins over a later one.
            foreach (var item in converters)
            {
                _serializerOptions.Converters.Add(item);
            }
        }
    }
}
