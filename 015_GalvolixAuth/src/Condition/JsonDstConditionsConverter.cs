/*
 * Converts DstConditions to an object with one property, dstIpAddressConditions, that holds an
 * array of IP address condition objects. Reading passes the array to JsonConverterHelper, and
 * writing emits each element through the IP address condition converter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonDstConditionsConverter : JsonConverter<DstConditions>
    {
        public override DstConditions Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            var converter = new JsonSerializerOptions(options);
            converter.Converters.Add(new JsonIPAddressConditionConverter());
            // ReadIPAddressConditions registers JsonIPAddressConditionConverter on its own copy of
            // the options, so the caller's options can be passed as they are.
            var dstIPAddressConditions = JsonConverterHelper.ReadIPAddressConditions(ref reader, "dstIpAddressConditions", options);

            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            return new DstConditions(dstIPAddressConditions);
        }

        public override void Write(Utf8JsonWriter writer, DstConditions value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            var converter = new JsonSerializerOptions(options);
            converter.Converters.Add(new JsonIPAddressConditionConverter());
            writer.WritePropertyName("dstIpAddressConditions");
            // Elements are written one by one in array order, so Equals on the object read back
            // sees the same order. An empty list is written as [].
            writer.WriteStartArray();
            for (var i = 0; i < value.DstIPAddressConditions.Length; i++)
            {
                JsonSerializer.Serialize(writer, value.DstIPAddressConditions[i], converter);
            }
            writer.WriteEndArray();

            writer.WriteEndObject();
        }
    }
}
