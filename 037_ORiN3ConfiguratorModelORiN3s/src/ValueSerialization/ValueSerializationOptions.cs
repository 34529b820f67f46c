/*
 * Supplies one shared JsonSerializerOptions, built once in the static constructor, that registers
 * ObjectSerializedConverter and string enums and writes compact JSON.
 */
using ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    internal class ValueSerializationOptions
    {
        static ValueSerializationOptions()
        {
            JsonSerializerOptions = new JsonSerializerOptions();
            JsonSerializerOptions.Converters.Add(new ObjectSerializedConverter());
            JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
            JsonSerializerOptions.WriteIndented = false;
            JsonSerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        }

        public static JsonSerializerOptions JsonSerializerOptions { get; }
    }
}
