/*
 * Lets System.Text.Json read and write IObjectSerialized, an interface it cannot create on its
 * own, by going through a private concrete class that holds Type and Value. Because writing copies
 * just those two properties, only they are emitted, whatever the runtime type is.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;

namespace ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    internal class ObjectSerializedConverter : JsonConverter<IObjectSerialized>
    {
        public override IObjectSerialized? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Deserializing the concrete type rather than the interface stops this converter from
            // being called again for the same value.
            return JsonSerializer.Deserialize<ObjectSerialized>(ref reader, options);
        }

        public override void Write(Utf8JsonWriter writer, IObjectSerialized value, JsonSerializerOptions options)
        {
            // Serializing a fresh concrete copy keeps this converter from being re-entered and
            // drops any other members of the source object.
            JsonSerializer.Serialize(writer, new ObjectSerialized
            {
                Type = value.Type,
                Value = value.Value
            }, options);
        }

        private class ObjectSerialized : IObjectSerialized
        {
            public ORiN3ValueType Type { get; set; }
            /// <summary>
            /// Value becomes an empty string when the JSON omits it.
            /// </summary>
            public string Value { get; set; } = string.Empty;
        }
    }
}
