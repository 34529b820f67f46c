/*
 * Converts SrcConditions to an object with three arrays, userConditions, groupConditions and
 * srcIpAddressConditions, in that order. Reading passes each array to JsonConverterHelper, which
 * deserializes the elements with the matching converter. Writing opens each array itself and
 * serializes every element with one options copy that holds all three element converters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonSrcConditionsConverter : JsonConverter<SrcConditions>
    {
        public override SrcConditions Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            // The order of these three reads is the order the JSON must follow.
            var userConditions = JsonConverterHelper.ReadUserConditions(ref reader, "userConditions", options);
            var groupConditions = JsonConverterHelper.ReadGroupConditions(ref reader, "groupConditions", options);
            var srcIpAddressConditions = JsonConverterHelper.ReadIPAddressConditions(ref reader, "srcIpAddressConditions", options);
            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            return new SrcConditions(userConditions, groupConditions, srcIpAddressConditions);
        }

        public override void Write(Utf8JsonWriter writer, SrcConditions value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // One copy carries all three element converters because WriteArray picks the converter
            // by the element type T.
            var converter = new JsonSerializerOptions(options);
            converter.Converters.Add(new JsonUserConditionConverter());
            converter.Converters.Add(new JsonGroupConditionConverter());
            converter.Converters.Add(new JsonIPAddressConditionConverter());

            writer.WritePropertyName("userConditions");
            WriteArray(writer, value.UserConditions, converter);
            writer.WritePropertyName("groupConditions");
            WriteArray(writer, value.GroupConditions, converter);
            writer.WritePropertyName("srcIpAddressConditions");
            WriteArray(writer, value.SrcIPAddressConditions, converter);
            writer.WriteEndObject();
        }

        static void WriteArray<T>(Utf8JsonWriter writer, IEnumerable<T> target, JsonSerializerOptions options)
        {
            // Writes the opening bracket and then each element in index order, so an empty
            // sequence becomes [].
            writer.WriteStartArray();
            for (var i = 0; i < target.Count(); i++)
            {
                // Serialize is called with T, so the converter registered for that element type is
                // the one used.
                JsonSerializer.Serialize(writer, target.ElementAt(i), options);
            }
            writer.WriteEndArray();
        }
    }
}
