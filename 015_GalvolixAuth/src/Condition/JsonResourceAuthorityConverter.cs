/*
 * Reads and writes a ResourceAuthority as an object with srcConditions, dateTimeCondition,
 * targetAction, effectType and comment, in exactly that order. The two nested objects go through
 * their own converters, attached to a copy of the options, while the three strings are read and
 * written directly.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Galvolix.Auth.Condition
{
    public class JsonResourceAuthorityConverter : JsonConverter<ResourceAuthority>
    {
        public override ResourceAuthority Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new System.FormatException($"Could not found start object.[token type={reader.TokenType}]");
            }

            // Each helper call expects the next property by name, so reordering these calls
            // changes the JSON format that is accepted.
            var srcConditions = JsonConverterHelper.ReadSrcConditions(ref reader, "srcConditions", options);
            var dateTimeCondition = JsonConverterHelper.ReadDateTimeCondition(ref reader, "dateTimeCondition", options);

            var targetAction = JsonConverterHelper.ReadString(ref reader, "targetAction");
            var effectType = JsonConverterHelper.ReadAuthorityEffectType(ref reader, "effectType");
            var comment = JsonConverterHelper.ReadString(ref reader, "comment");

            // After comment only the closing brace may follow; a sixth property throws.
            reader.Read();
            if (reader.TokenType != JsonTokenType.EndObject)
            {
                throw new System.FormatException($"Could not found end object.[token type={reader.TokenType}]");
            }
            return new ResourceAuthority(srcConditions, dateTimeCondition, targetAction, effectType, comment);
        }

        public override void Write(Utf8JsonWriter writer, ResourceAuthority value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // Both nested converters go on one copy, so the two Serialize calls below share it and
            // the caller's options stay untouched.
            var converter = new JsonSerializerOptions(options);
            converter.Converters.Add(new JsonSrcConditionsConverter());
            converter.Converters.Add(new JsonDateTimeConditionConverter());

            writer.WritePropertyName("srcConditions");
            JsonSerializer.Serialize(writer, value.SrcConditions, converter);
            writer.WritePropertyName("dateTimeCondition");
            JsonSerializer.Serialize(writer, value.DateTimeCondition, converter);
            // TargetAction and EffectType are written as text. The effect name must match one of
            // the three spellings that ReadAuthorityEffectType accepts.
            writer.WriteString("targetAction", value.TargetAction.ToString());
            writer.WriteString("effectType", value.EffectType.ToString());
            writer.WriteString("comment", value.Comment.ToString());

            writer.WriteEndObject();
        }
    }
}
