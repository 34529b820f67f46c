/*
 * Converts a GroupCondition to an object with condition, conditionOperator and noCondition, in
 * that order. The reader rejects any other order or any extra property, and the writer emits the
 * properties in the same order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonGroupConditionConverter : JsonConverter<GroupCondition>
    {
        public override GroupCondition Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            // The three helper calls consume the three properties in turn, each starting just
            // after the token where the previous call stopped.
            var condition = JsonConverterHelper.ReadRegex(ref reader, "condition", options);
            var conditionOperator = JsonConverterHelper.ReadConditionOperator(ref reader, "conditionOperator");
            var noCondition = JsonConverterHelper.ReadBool(ref reader, "noCondition");

            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            // The internal constructor keeps the noCondition value taken from the JSON.
            return new GroupCondition(condition, conditionOperator, noCondition);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:引数の検証", Justification = "condition is not null")]
        public override void Write(Utf8JsonWriter writer, GroupCondition value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // Regex.ToString returns the pattern text, which ReadRegex compiles again with default
            // options.
            writer.WriteString("condition", value.Condition.ToString());
            writer.WriteString("conditionOperator", value.ConditionOperator.ToString());
            writer.WriteBoolean("noCondition", value.NoCondition);

            writer.WriteEndObject();
        }
    }
}
