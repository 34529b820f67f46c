/*
 * Reads each value kind back from its text form, with one method per kind. The members mirror
 * those of IValueSerializer one for one: 50 methods each, in the same four groups (scalars,
 * arrays, nullable scalars, nullable arrays). Text written by a FromX method is read back by the
 * ToX method of the same name.
 */
using System;

namespace Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    /// <summary>
    /// Reads the text written by <see cref="IValueSerializer"/>; throws on text it cannot parse.
    /// </summary>
    public interface IValueDeserializer
    {
        /// <summary>
        /// Scalars return value types that cannot be null; text that may hold null belongs to the
        /// nullable readers further down.
        /// </summary>
        bool ToBoolean(string value);
        sbyte ToInt8(string value);
        byte ToUInt8(string value);
        short ToInt16(string value);
        ushort ToUInt16(string value);
        int ToInt32(string value);
        uint ToUInt32(string value);
        long ToInt64(string value);
        ulong ToUInt64(string value);
        float ToSingle(string value);
        double ToDouble(string value);
        DateTime ToDateTime(string value);
        /// <summary>
        /// The only scalar reader that can return null. It is an overload taking one argument and
        /// is separate from object.ToString().
        /// </summary>
        string? ToString(string value);
        /// <summary>
        /// Array readers declare a non-null array. Their elements cannot be null either, except in
        /// ToStringArray, whose elements are string?.
        /// </summary>
        bool[] ToBooleanArray(string value);
        sbyte[] ToInt8Array(string value);
        byte[] ToUInt8Array(string value);
        short[] ToInt16Array(string value);
        ushort[] ToUInt16Array(string value);
        int[] ToInt32Array(string value);
        uint[] ToUInt32Array(string value);
        long[] ToInt64Array(string value);
        ulong[] ToUInt64Array(string value);
        float[] ToSingleArray(string value);
        double[] ToDoubleArray(string value);
        DateTime[] ToDateTimeArray(string value);
        string?[] ToStringArray(string value);
        /// <summary>
        /// Nullable scalars are the only readers here that can return null for a value type. There
        /// is no nullable string reader because ToString already returns string?.
        /// </summary>
        bool? ToNullableBoolean(string value);
        sbyte? ToNullableInt8(string value);
        byte? ToNullableUInt8(string value);
        short? ToNullableInt16(string value);
        ushort? ToNullableUInt16(string value);
        int? ToNullableInt32(string value);
        uint? ToNullableUInt32(string value);
        long? ToNullableInt64(string value);
        ulong? ToNullableUInt64(string value);
        float? ToNullableSingle(string value);
        double? ToNullableDouble(string value);
        DateTime? ToNullableDateTime(string value);
        /// <summary>
        /// Nullable arrays declare the array itself as non-null; only its elements may be null.
        /// </summary>
        bool?[] ToNullableBooleanArray(string value);
        sbyte?[] ToNullableInt8Array(string value);
        byte?[] ToNullableUInt8Array(string value);
        short?[] ToNullableInt16Array(string value);
        ushort?[] ToNullableUInt16Array(string value);
        int?[] ToNullableInt32Array(string value);
        uint?[] ToNullableUInt32Array(string value);
        long?[] ToNullableInt64Array(string value);
        ulong?[] ToNullableUInt64Array(string value);
        float?[] ToNullableSingleArray(string value);
        double?[] ToNullableDoubleArray(string value);
        DateTime?[] ToNullableDateTimeArray(string value);
    }
}
