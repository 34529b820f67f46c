/*
 * Reads and writes a ClientAuthority as a JSON object whose properties must appear exactly in the
 * order dstConditions, targetAction, effectType, comment. Reading goes through
 * JsonConverterHelper, and writing emits the same names in the same order, so the output can be
 * read back.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonClientAuthorityConverter : JsonConverter<ClientAuthority>
    {
        public override ClientAuthority Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            // The reader is on the StartObject token here. Each helper reads one property name and
            // its value, so these calls must stay in this order.
            var dstConditions = JsonConverterHelper.ReadDstConditions(ref reader, "dstConditions", options);

            var targetAction = JsonConverterHelper.ReadString(ref reader, "targetAction");
            var effectType = JsonConverterHelper.ReadAuthorityEffectType(ref reader, "effectType");
            var comment = JsonConverterHelper.ReadString(ref reader, "comment");

            // Any property left after comment lands here instead of EndObject and throws.
            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            return new ClientAuthority(dstConditions, targetAction, effectType, comment);
        }

        public override void Write(Utf8JsonWriter writer, ClientAuthority value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // A copy of the options gets the DstConditions converter, so the caller's options stay
            // unchanged.
            var converter = new JsonSerializerOptions(options);
            converter.Converters.Add(new JsonDstConditionsConverter());
            writer.WritePropertyName("dstConditions");
            JsonSerializer.Serialize(writer, value.DstConditions, converter);

            writer.WriteString("targetAction", value.TargetAction.ToString());
            writer.WriteString("effectType", value.EffectType.ToString());
            writer.WriteString("comment", value.Comment.ToString());

            writer.WriteEndObject();
        }
    }
}
