/*
 * Converts an IPAddressCondition to an object with condition as address/length text, then
 * conditionOperator, then noCondition, in that fixed order. Reading rebuilds the instance through
 * the internal constructor, so noCondition is restored as stored.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonIPAddressConditionConverter : JsonConverter<IPAddressCondition>
    {
        public override IPAddressCondition Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            IPNetwork condition = JsonConverterHelper.ReadIPNetwork(ref reader, "condition", options);
            ConditionOperator conditionOperator = JsonConverterHelper.ReadConditionOperator(ref reader, "conditionOperator");
            bool noCondition = JsonConverterHelper.ReadBool(ref reader, "noCondition");

            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            return new IPAddressCondition(condition, conditionOperator, noCondition);
        }

        public override void Write(Utf8JsonWriter writer, IPAddressCondition value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WritePropertyName("condition");
            // The IPNetwork converter goes on a copy of the options, so the network is written as
            // its address/length string.
            var converter = new JsonSerializerOptions(options);
            converter.Converters.Add(new JsonIPNetworkConverter());
            JsonSerializer.Serialize(writer, value.Condition, converter);

            writer.WriteString("conditionOperator", value.ConditionOperator.ToString());
            writer.WriteBoolean("noCondition", value.NoCondition);

            writer.WriteEndObject();
        }
    }
}
