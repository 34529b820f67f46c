/*
 * Writes typed values as the text forms the deserializer reads back. Numbers use the invariant
 * culture, times use a fixed pattern with a numeric offset, and strings use JSON encoding with
 * their quotes. Arrays are their converted elements joined by commas without brackets, with []
 * standing for an empty array. A nullable with no value is written as the bare text null, and
 * quoting strings lets the reader tell commas and null inside a string apart from separators and
 * nulls.
 */
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    internal class ValueSerializer : IValueSerializer
    {
        /// <summary>
        /// bool.ToString gives True or False. bool.Parse on the reading side ignores case, so the
        /// value round-trips without a culture argument.
        /// </summary>
        public string FromBoolean(bool value) => value.ToString();
        /// <summary>
        /// The invariant culture keeps a minus sign and a period as decimal separator whatever the
        /// machine's culture is, matching the reader's parsing.
        /// </summary>
        public string FromInt8(sbyte value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromUInt8(byte value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromInt16(short value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromUInt16(ushort value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromInt32(int value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromUInt32(uint value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromInt64(long value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromUInt64(ulong value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromSingle(float value) => value.ToString(CultureInfo.InvariantCulture);
        public string FromDouble(double value) => value.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// fff keeps only three fractional digits, so ticks below a millisecond are lost on the
        /// round trip. zzz appends an offset such as +09:00, which the reader uses to convert back
        /// to UTC.
        /// </summary>
        public string FromDateTime(DateTime value) => value.ToString(
            "yyyy-MM-ddTHH:mm:ss.fffzzz",
            CultureInfo.InvariantCulture);
        /// <summary>
        /// Strings are JSON-encoded, so "a,b" is written with its quotes and the reader's Split
        /// does not cut it at the comma.
        /// </summary>
        public string FromString(string value) => FromStringCore(value);

        /// <summary>
        /// Each element goes through its scalar writer before joining, so {1, 2, 3} becomes 1,2,3
        /// and a lone element is written bare, as 5.
        /// </summary>
        public string FromBooleanArray(bool[] value)
            => ToArrayString(value.Select(FromBoolean));
        public string FromInt8Array(sbyte[] value)
            => ToArrayString(value.Select(FromInt8));
        public string FromUInt8Array(byte[] value)
            => ToArrayString(value.Select(FromUInt8));
        public string FromInt16Array(short[] value)
            => ToArrayString(value.Select(FromInt16));
        public string FromUInt16Array(ushort[] value)
            => ToArrayString(value.Select(FromUInt16));
        public string FromInt32Array(int[] value)
            => ToArrayString(value.Select(FromInt32));
        public string FromUInt32Array(uint[] value)
            => ToArrayString(value.Select(FromUInt32));
        public string FromInt64Array(long[] value)
            => ToArrayString(value.Select(FromInt64));
        public string FromUInt64Array(ulong[] value)
            => ToArrayString(value.Select(FromUInt64));
        public string FromSingleArray(float[] value)
            => ToArrayString(value.Select(FromSingle));
        public string FromDoubleArray(double[] value)
            => ToArrayString(value.Select(FromDouble));
        public string FromDateTimeArray(DateTime[] value)
            => ToArrayString(value.Select(FromDateTime));
        public string FromStringArray(string[] value)
            => ToArrayString(value.Select(FromString));

        public string FromNullableBoolean(bool? value) => FromNullOr(value, FromBoolean);
        public string FromNullableInt8(sbyte? value) => FromNullOr(value, FromInt8);
        public string FromNullableUInt8(byte? value) => FromNullOr(value, FromUInt8);
        public string FromNullableInt16(short? value) => FromNullOr(value, FromInt16);
        public string FromNullableUInt16(ushort? value) => FromNullOr(value, FromUInt16);
        public string FromNullableInt32(int? value) => FromNullOr(value, FromInt32);
        public string FromNullableUInt32(uint? value) => FromNullOr(value, FromUInt32);
        public string FromNullableInt64(long? value) => FromNullOr(value, FromInt64);
        public string FromNullableUInt64(ulong? value) => FromNullOr(value, FromUInt64);
        public string FromNullableSingle(float? value) => FromNullOr(value, FromSingle);
        public string FromNullableDouble(double? value) => FromNullOr(value, FromDouble);
        public string FromNullableDateTime(DateTime? value) => FromNullOr(value, FromDateTime);

        /// <summary>
        /// Nullable elements are written as null or as their value, so {1, null, 3} becomes
        /// 1,null,3.
        /// </summary>
        public string FromNullableBooleanArray(bool?[] value) => ToArrayString(value.Select(FromNullableBoolean));
        public string FromNullableInt8Array(sbyte?[] value) => ToArrayString(value.Select(FromNullableInt8));
        public string FromNullableUInt8Array(byte?[] value) => ToArrayString(value.Select(FromNullableUInt8));
        public string FromNullableInt16Array(short?[] value) => ToArrayString(value.Select(FromNullableInt16));
        public string FromNullableUInt16Array(ushort?[] value) => ToArrayString(value.Select(FromNullableUInt16));
        public string FromNullableInt32Array(int?[] value) => ToArrayString(value.Select(FromNullableInt32));
        public string FromNullableUInt32Array(uint?[] value) => ToArrayString(value.Select(FromNullableUInt32));
        public string FromNullableInt64Array(long?[] value) => ToArrayString(value.Select(FromNullableInt64));
        public string FromNullableUInt64Array(ulong?[] value) => ToArrayString(value.Select(FromNullableUInt64));
        public string FromNullableSingleArray(float?[] value) => ToArrayString(value.Select(FromNullableSingle));
        public string FromNullableDoubleArray(double?[] value) => ToArrayString(value.Select(FromNullableDouble));
        public string FromNullableDateTimeArray(DateTime?[] value) => ToArrayString(value.Select(FromNullableDateTime));

        /// <summary>
        /// An empty array is written as [] because joining nothing would give an empty string,
        /// which the reader's Split rejects. [] cannot clash with a string element, since strings
        /// always carry quotes.
        /// </summary>
        private static string ToArrayString(IEnumerable<string> values) => values.Any() ? string.Join(',', values) : "[]";
        /// <summary>
        /// A nullable with no value is written as the bare text null; any other value goes to the
        /// non-nullable writer for its type.
        /// </summary>
        private static string FromNullOr<T>(T? value, Func<T, string> converter) where T : struct => value is null ? "null" : converter(value.Value);
        /// <summary>
        /// Takes a nullable string, so a null reaching it through FromString becomes the bare text
        /// null. The reader maps that back to null, unlike a quoted "null".
        /// </summary>
        private static string FromStringCore(string? value) => value is null ? "null" : JsonSerializer.Serialize(value, ValueSerializationOptions.JsonSerializerOptions);
    }
}
