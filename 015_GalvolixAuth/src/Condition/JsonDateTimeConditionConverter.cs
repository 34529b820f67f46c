/*
 * Converts a DateTimeCondition to and from an object with a single condition property that holds a
 * round-trip timestamp; only the condition date is stored.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonDateTimeConditionConverter : JsonConverter<DateTimeCondition>
    {
        public override DateTimeCondition Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            var condition = JsonConverterHelper.ReadDateTime(ref reader, "condition");
            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            // The evaluation time is not in the JSON, so the rebuilt condition compares against
            // the UTC time at which it was read.
            return new DateTimeCondition(condition);
        }

        public override void Write(Utf8JsonWriter writer, DateTimeCondition value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // Writing in UTC with the o format gives text ending in Z, which ReadDateTime parses
            // back as UTC.
            writer.WriteString("condition", value.Condition.ToUniversalTime().ToString("o"));

            writer.WriteEndObject();
        }
    }
}
