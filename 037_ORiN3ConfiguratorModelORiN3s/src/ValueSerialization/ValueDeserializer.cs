/*
 * Turns the text written by the serializer back into typed values: scalars, nullable scalars and
 * arrays of both. Numbers and times are parsed with the invariant culture, strings are
 * JSON-decoded, and the bare text null means a null string or a nullable value with no value.
 * Arrays arrive as elements joined by commas without brackets, except that exactly [] means empty.
 * ToObjectArray splits that text with Split, which ignores commas inside quoted strings, and then
 * runs the element converter over each piece.
 */
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    internal class ValueDeserializer : IValueDeserializer
    {
        /// <summary>
        /// bool.Parse ignores case, so the True and False that the serializer writes read back; any
        /// other text throws FormatException.
        /// </summary>
        public bool ToBoolean(string value) => bool.Parse(value);
        /// <summary>
        /// NumberStyles.Integer allows only surrounding white space and a leading sign. Text
        /// outside the type's range, such as 128 for sbyte, throws OverflowException.
        /// </summary>
        public sbyte ToInt8(string value) => sbyte.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public byte ToUInt8(string value) => byte.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public short ToInt16(string value) => short.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public ushort ToUInt16(string value) => ushort.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public int ToInt32(string value) => int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public uint ToUInt32(string value) => uint.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public long ToInt64(string value) => long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public ulong ToUInt64(string value) => ulong.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        public float ToSingle(string value) => float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        public double ToDouble(string value) => double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        /// <summary>
        /// The result is always UTC. Text without an offset is taken as UTC, and text with an
        /// offset is converted, so 09:00 at +09:00 comes back as 00:00 UTC.
        /// </summary>
        public DateTime ToDateTime(string value) => DateTime.Parse(
            value,
            CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

        /// <summary>
        /// Only the bare text null gives null. Anything else must be a JSON string literal with its
        /// quotes, so a quoted "null" yields the word itself.
        /// </summary>
        public string? ToString(string value) => value == "null" ? null : JsonSerializer.Deserialize<string>(value, ValueSerializationOptions.JsonSerializerOptions);


        public bool[] ToBooleanArray(string value) => ToObjectArray(value, ToBoolean);
        public sbyte[] ToInt8Array(string value) => ToObjectArray(value, ToInt8);
        public byte[] ToUInt8Array(string value) => ToObjectArray(value, ToUInt8);
        public short[] ToInt16Array(string value) => ToObjectArray(value, ToInt16);
        public ushort[] ToUInt16Array(string value) => ToObjectArray(value, ToUInt16);
        public int[] ToInt32Array(string value) => ToObjectArray(value, ToInt32);
        public uint[] ToUInt32Array(string value) => ToObjectArray(value, ToUInt32);
        public long[] ToInt64Array(string value) => ToObjectArray(value, ToInt64);
        public ulong[] ToUInt64Array(string value) => ToObjectArray(value, ToUInt64);
        public float[] ToSingleArray(string value) => ToObjectArray(value, ToSingle);
        public double[] ToDoubleArray(string value) => ToObjectArray(value, ToDouble);
        public DateTime[] ToDateTimeArray(string value) => ToObjectArray(value, ToDateTime);
        public string?[] ToStringArray(string value) => ToObjectArray(value, v => ((IValueDeserializer)this).ToString(v));

        public bool? ToNullableBoolean(string value) => ToNullOr(value, ToBoolean);
        public sbyte? ToNullableInt8(string value) => ToNullOr(value, ToInt8);
        public byte? ToNullableUInt8(string value) => ToNullOr(value, ToUInt8);
        public short? ToNullableInt16(string value) => ToNullOr(value, ToInt16);
        public ushort? ToNullableUInt16(string value) => ToNullOr(value, ToUInt16);
        public int? ToNullableInt32(string value) => ToNullOr(value, ToInt32);
        public uint? ToNullableUInt32(string value) => ToNullOr(value, ToUInt32);
        public long? ToNullableInt64(string value) => ToNullOr(value, ToInt64);
        public ulong? ToNullableUInt64(string value) => ToNullOr(value, ToUInt64);
        public float? ToNullableSingle(string value) => ToNullOr(value, ToSingle);
        public double? ToNullableDouble(string value) => ToNullOr(value, ToDouble);
        public DateTime? ToNullableDateTime(string value) => ToNullOr(value, ToDateTime);

        /// <summary>
        /// Elements follow the nullable rule one by one, so 1,null,3 gives 1, no value and 3.
        /// </summary>
        public bool?[] ToNullableBooleanArray(string value) => ToObjectArray(value, ToNullableBoolean);
        public sbyte?[] ToNullableInt8Array(string value) => ToObjectArray(value, ToNullableInt8);
        public byte?[] ToNullableUInt8Array(string value) => ToObjectArray(value, ToNullableUInt8);
        public short?[] ToNullableInt16Array(string value) => ToObjectArray(value, ToNullableInt16);
        public ushort?[] ToNullableUInt16Array(string value) => ToObjectArray(value, ToNullableUInt16);
        public int?[] ToNullableInt32Array(string value) => ToObjectArray(value, ToNullableInt32);
        public uint?[] ToNullableUInt32Array(string value) => ToObjectArray(value, ToNullableUInt32);
        public long?[] ToNullableInt64Array(string value) => ToObjectArray(value, ToNullableInt64);
        public ulong?[] ToNullableUInt64Array(string value) => ToObjectArray(value, ToNullableUInt64);
        public float?[] ToNullableSingleArray(string value) => ToObjectArray(value, ToNullableSingle);
        public double?[] ToNullableDoubleArray(string value) => ToObjectArray(value, ToNullableDouble);
        public DateTime?[] ToNullableDateTimeArray(string value) => ToObjectArray(value, ToNullableDateTime);

        /// <summary>
        /// Only the exact text [] is an empty array; other text is split, so 5 gives a one-element
        /// array. An empty string reaches Split and throws there, and one element that fails to
        /// parse fails the whole call.
        /// </summary>
        private static T[] ToObjectArray<T>(string value, Func<string, T> converter) =>
            value == "[]"
            ? Array.Empty<T>()
            : Split(value).Select(converter).ToArray();

        private static string[] Split(string value)
        {
            ArgumentException.ThrowIfNullOrEmpty(value);

            static bool isQuote(char c) => c == '"';
            static bool isSeparator(char c) => c == ',';

            // Starting with one builder gives the first piece somewhere to go. Each separator
            // appends a new builder and current writes to the last one, so n commas outside quotes
            // give n + 1 pieces.
            var values = new List<StringBuilder>() { new() };
            void moveCurrent() => values.Add(new());
            StringBuilder current() => values.Last();

            // True here means the scan is outside a quoted string. An opening quote flips it to
            // false, and the matching closing quote flips it back.
            var isQuoted = true;
            for (int i = 0; i < value.Length; i++)
            {
                var c = value[i];

                // Counts the backslashes directly before position i, and an odd count means the
                // quote is escaped. In "a\"b" the middle quote therefore stays inside the string,
                // while in "a\\" the even pair of backslashes leaves the last quote free to close
                // it.
                bool isEscaped()
                {
                    var count = 0;
                    for (var j = i - 1; 0 <= j && value[j] == '\\'; j--)
                    {
                        count++;
                    }
                    return count % 2 == 1;
                }

                // Outside a string, any quote opens one; inside a string, only an unescaped quote
                // closes it. The quotes stay in the piece so the JSON decoder can read it.
                if (isQuote(c) && (isQuoted is true || isEscaped() is false))
                {
                    isQuoted = !isQuoted;
                    current().Append(c);
                }
                else if (isSeparator(c) && isQuoted is true)
                {
                    // Splits only outside quotes, so "a,b","c" gives two pieces.
                    moveCurrent();
                }
                else
                {
                    current().Append(c);
                }
            }

            // Trimming drops white space around each piece, so 1, 2 gives 1 and 2; spaces inside
            // quotes survive.
            return values.Select(it => it.ToString().Trim()).ToArray();
        }

        /// <summary>
        /// The struct constraint makes T? a Nullable&lt;T&gt;. The bare text null returns no value,
        /// and any other text goes to converter, whose exceptions pass through.
        /// </summary>
        private static T? ToNullOr<T>(string value, Func<string, T> converter) where T : struct =>
            value == "null"
            ? null
            : converter(value);
    }
}
