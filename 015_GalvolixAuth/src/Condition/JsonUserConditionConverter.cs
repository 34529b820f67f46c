/*
 * Converts a UserCondition to an object with its regex pattern, operator name and noCondition
 * flag, in that order. The layout matches JsonGroupConditionConverter, and reading uses the
 * internal constructor so the stored flag is kept.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonUserConditionConverter : JsonConverter<UserCondition>
    {
        public override UserCondition Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            // The pattern is compiled as soon as it is read, so an invalid pattern fails here
            // before the other two properties are read.
            var condition = JsonConverterHelper.ReadRegex(ref reader, "condition", options);
            var conditionOperator = JsonConverterHelper.ReadConditionOperator(ref reader, "conditionOperator");
            var noCondition = JsonConverterHelper.ReadBool(ref reader, "noCondition");

            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            return new UserCondition(condition, conditionOperator, noCondition);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:引数の検証", Justification = "condition is not null")]
        public override void Write(Utf8JsonWriter writer, UserCondition value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // ConditionOperator.ToString gives the member name, such as Affirmation or Negation,
            // which are the texts ReadConditionOperator accepts.
            writer.WriteString("condition", value.Condition.ToString());
            writer.WriteString("conditionOperator", value.ConditionOperator.ToString());
            writer.WriteBoolean("noCondition", value.NoCondition);

            writer.WriteEndObject();
        }
    }
}
