/*
 * Shared reading steps for the hand-written JSON converters of the authority conditions. Every
 * Read method first calls CheckPropertyName, which moves the reader one token forward and requires
 * a property with exactly the expected name. It then reads that property's value and leaves the
 * reader on the value's last token, so the next call can continue from there. Scalar values are
 * read straight from the reader and checked for token type and allowed text. Nested objects and
 * arrays go to JsonSerializer with a copied options object that has the matching converter added.
 * Properties are therefore matched by position, and any mismatch throws.
 */
using System;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// JSON Converterの共通処理をまとめるクラス
    /// </summary>
    public static class JsonConverterHelper
    {
        /// <summary>
        /// The name check is ordinal and case-sensitive. A missing, renamed or reordered property,
        /// or an EndObject where a property was expected, throws FormatException.
        /// </summary>
        private static void CheckPropertyName(ref Utf8JsonReader reader, string propertyName)
        {
            reader.Read();
            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                throw new System.FormatException($"Could not found property name.[token type={reader.TokenType}]");
            }
            var name = reader.GetString();
            if (name != propertyName)
            {
                throw new System.FormatException($"Could not found property.[property name={name}]");
            }
        }

        /// <summary>
        /// IPNetwork を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>ipnetwork</returns>
        public static IPNetwork ReadIPNetwork(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            // Deserialize moves from the property name to the value and stops on the value's last
            // token. A null result is turned into JsonException.
            CheckPropertyName(ref reader, propertyName);
            // The copy keeps the caller's settings. The converter is added to the copy because an
            // options object that has already been used for serialization can no longer be
            // changed.
            var converterWithCustomConverter = new JsonSerializerOptions(options);
            converterWithCustomConverter.Converters.Add(new JsonIPNetworkConverter());
            return JsonSerializer.Deserialize<IPNetwork>(ref reader, converterWithCustomConverter) ??
                   throw new JsonException("Could not deserialize IPNetwork.");
        }

        /// <summary>
        /// DstConditions を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>dstConditions</returns>
        public static DstConditions ReadDstConditions(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            // Same steps as ReadIPNetwork, with JsonDstConditionsConverter registered on a copy so
            // the caller's options stay as they are.
            CheckPropertyName(ref reader, propertyName);
            var converterWithCustomConverter = new JsonSerializerOptions(options);
            converterWithCustomConverter.Converters.Add(new JsonDstConditionsConverter());
            return JsonSerializer.Deserialize<DstConditions>(ref reader, converterWithCustomConverter) ??
                   throw new JsonException("Could not deserialize DstConditions.");
        }

        /// <summary>
        /// SrcConditions を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>srcConditions</returns>
        public static SrcConditions ReadSrcConditions(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            // Same steps for the source-side conditions object, using JsonSrcConditionsConverter.
            CheckPropertyName(ref reader, propertyName);
            var converterWithCustomConverter = new JsonSerializerOptions(options);
            converterWithCustomConverter.Converters.Add(new JsonSrcConditionsConverter());
            return JsonSerializer.Deserialize<SrcConditions>(ref reader, converterWithCustomConverter) ??
                   throw new JsonException("Could not deserialize DstConditions.");
        }

        /// <summary>
        /// Regex を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>Regex</returns>
        public static Regex ReadRegex(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            CheckPropertyName(ref reader, propertyName);
            // The value is taken as a pattern and compiled with default options. A JSON null
            // throws FormatException, and an invalid pattern makes the Regex constructor throw
            // ArgumentException.
            reader.Read();
            return new Regex(reader.GetString() ?? throw new System.FormatException("Invalid value.[value=null]"));
        }

        /// <summary>
        /// UserConditions を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>userConditions</returns>
        public static UserCondition[] ReadUserConditions(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            // The serializer handles the array itself and calls the registered converter once per
            // element. An empty array gives an empty result.
            CheckPropertyName(ref reader, propertyName);
            var converterWithCustomConverter = new JsonSerializerOptions(options);
            converterWithCustomConverter.Converters.Add(new JsonUserConditionConverter());
            // A JSON null in place of the array becomes JsonException rather than a null array.
            return JsonSerializer.Deserialize<UserCondition[]>(ref reader, converterWithCustomConverter) ?? throw new JsonException("Could not deserialize UserCondition.");
        }

        /// <summary>
        /// GroupConditions を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>GroupConditions</returns>
        public static GroupCondition[] ReadGroupConditions(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            // Group conditions take the same array path as user conditions, through
            // JsonGroupConditionConverter.
            CheckPropertyName(ref reader, propertyName);
            var converterWithCustomConverter = new JsonSerializerOptions(options);
            converterWithCustomConverter.Converters.Add(new JsonGroupConditionConverter());
            return JsonSerializer.Deserialize<GroupCondition[]>(ref reader, converterWithCustomConverter) ?? throw new JsonException("Could not deserialize GroupCondition.");
        }

        /// <summary>
        /// IPAddressConditions を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>IPAddressConditions</returns>
        public static IPAddressCondition[] ReadIPAddressConditions(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            // Both the source and the destination readers use this for their IP address lists.
            CheckPropertyName(ref reader, propertyName);
            var converterWithCustomConverter = new JsonSerializerOptions(options);
            converterWithCustomConverter.Converters.Add(new JsonIPAddressConditionConverter());
            return JsonSerializer.Deserialize<IPAddressCondition[]>(ref reader, converterWithCustomConverter) ?? throw new JsonException("Could not deserialize IPAddressCondition.");
        }

        /// <summary>
        /// ConditionOperator を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>ConditionOperator</returns>
        public static ConditionOperator ReadConditionOperator(ref Utf8JsonReader reader, string propertyName)
        {
            CheckPropertyName(ref reader, propertyName);
            reader.Read();
            // Only a string token is accepted, and only the exact texts Affirmation or Negation.
            // These are the names the writers produce with ToString.
            if (reader.TokenType != JsonTokenType.String)
            {
                throw new System.FormatException($"Could not found string.[token type={reader.TokenType}]");
            }
            var value = reader.GetString();
            if (value != "Affirmation" && value != "Negation")
            {
                throw new System.FormatException($"Invalid value.[value={value}]");
            }

            // Once validated, any value that is not Affirmation can only be Negation.
            return value == "Affirmation" ? ConditionOperator.Affirmation : ConditionOperator.Negation;
        }

        /// <summary>
        /// AuthorityEffectType を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>AuthorityEffectType</returns>
        public static AuthorityEffectType ReadAuthorityEffectType(ref Utf8JsonReader reader, string propertyName)
        {
            // Same shape as ReadConditionOperator, with three allowed texts.
            CheckPropertyName(ref reader, propertyName);
            reader.Read();
            if (reader.TokenType != JsonTokenType.String)
            {
                throw new System.FormatException($"Could not found string.[token type={reader.TokenType}]");
            }
            var value = reader.GetString();
            if (value != "ImplicitDeny" && value != "Allow" && value != "ExplicitDeny")
            {
                throw new System.FormatException($"Invalid value.[value={value}]");
            }

            // Example: "Allow" fails the first test and matches the second, giving
            // AuthorityEffectType.Allow. Any other spelling, including a different letter case,
            // was already rejected above.
            return value == "ImplicitDeny" ? AuthorityEffectType.ImplicitDeny : value == "Allow" ? AuthorityEffectType.Allow : AuthorityEffectType.ExplicitDeny;
        }

        /// <summary>
        /// DateTimeCondition を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="options">serializer options</param>
        /// <returns>DateTimeCondition</returns>
        public static DateTimeCondition ReadDateTimeCondition(ref Utf8JsonReader reader, string propertyName, JsonSerializerOptions options)
        {
            // The object goes to JsonDateTimeConditionConverter, which also parses the timestamp
            // inside it.
            CheckPropertyName(ref reader, propertyName);
            var converterWithCustomConverter = new JsonSerializerOptions(options);
            converterWithCustomConverter.Converters.Add(new JsonDateTimeConditionConverter());
            return JsonSerializer.Deserialize<DateTimeCondition>(ref reader, converterWithCustomConverter) ?? throw new JsonException("Could not deserialize IPAddressCondition.");
        }

        /// <summary>
        /// 文字列を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>文字列</returns>
        public static string ReadString(ref Utf8JsonReader reader, string propertyName)
        {
            // Unlike ReadRegex, this checks the token type first, so a number or null value throws
            // FormatException here.
            CheckPropertyName(ref reader, propertyName);
            reader.Read();
            if (reader.TokenType != JsonTokenType.String)
            {
                throw new System.FormatException($"Could not found string.[token type={reader.TokenType}]");
            }

            return reader.GetString() ?? throw new System.FormatException("Invalid value.[value=null]");
        }

        /// <summary>
        /// Bool を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>bool</returns>
        public static bool ReadBool(ref Utf8JsonReader reader, string propertyName)
        {
            CheckPropertyName(ref reader, propertyName);
            reader.Read();
            // Only the literal tokens true and false are accepted; a string such as "true" throws.
            if (reader.TokenType != JsonTokenType.True && reader.TokenType != JsonTokenType.False)
            {
                throw new System.FormatException($"Invalid token type.[token type={reader.TokenType}]");
            }

            return reader.GetBoolean();
        }

        /// <summary>
        /// DateTime を JSON から読み込む。
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>DateTime</returns>
        public static DateTime ReadDateTime(ref Utf8JsonReader reader, string propertyName)
        {
            CheckPropertyName(ref reader, propertyName);
            reader.Read();
            // A date must arrive as a JSON string; a number token is rejected here.
            if (reader.TokenType != JsonTokenType.String)
            {
                throw new System.FormatException($"Invalid token type.[token type={reader.TokenType}]");
            }

            // Invariant culture makes parsing independent of the machine's culture. RoundtripKind
            // keeps the kind the text implies, so a value ending in Z, as written by
            // JsonDateTimeConditionConverter, comes back as UTC.
            return DateTime.Parse(reader.GetString() ?? throw new System.FormatException("Invalid value.[value=null]"),
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.RoundtripKind);
        }
    }
}
