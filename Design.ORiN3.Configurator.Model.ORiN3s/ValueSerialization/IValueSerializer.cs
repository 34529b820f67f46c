/*
 * Writes each supported value kind as text, with one method per kind, in the same four groups as
 * IValueDeserializer. Each FromX method pairs with the ToX method of the same name, so a change to
 * one text form has to be matched in its reader.
 */
using System;

namespace Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    /// <summary>
    /// Writes values as culture-independent text that <see cref="IValueDeserializer"/> reads back: scalars in the
    /// invariant culture, strings as JSON literals, null as the bare word null, arrays as comma-joined elements
    /// ("[]" when empty).
    /// </summary>
    public interface IValueSerializer
    {
        /// <summary>
        /// Scalar writers take value types that cannot be null; only the nullable writers further
        /// down have a null to write.
        /// </summary>
        string FromBoolean(bool value);
        string FromInt8(sbyte value);
        string FromUInt8(byte value);
        string FromInt16(short value);
        string FromUInt16(ushort value);
        string FromInt32(int value);
        string FromUInt32(uint value);
        string FromInt64(long value);
        string FromUInt64(ulong value);
        string FromSingle(float value);
        string FromDouble(double value);
        string FromDateTime(DateTime value);
        /// <summary>
        /// The parameter is string, not string?, although ToString reads back a string?. The
        /// annotation only warns at compile time and does not stop a null at run time.
        /// </summary>
        string FromString(string value);
        /// <summary>
        /// Array writers declare the array as non-null. Element nullability follows the element
        /// type, so FromStringArray declares non-null strings while ToStringArray may return null
        /// elements.
        /// </summary>
        string FromBooleanArray(bool[] value);
        string FromInt8Array(sbyte[] value);
        string FromUInt8Array(byte[] value);
        string FromInt16Array(short[] value);
        string FromUInt16Array(ushort[] value);
        string FromInt32Array(int[] value);
        string FromUInt32Array(uint[] value);
        string FromInt64Array(long[] value);
        string FromUInt64Array(ulong[] value);
        string FromSingleArray(float[] value);
        string FromDoubleArray(double[] value);
        string FromDateTimeArray(DateTime[] value);
        string FromStringArray(string[] value);
        /// <summary>
        /// Nullable scalars add the null argument to what the plain writers above accept; each
        /// pairs with the ToNullableX reader of the same type.
        /// </summary>
        string FromNullableBoolean(bool? value);
        string FromNullableInt8(sbyte? value);
        string FromNullableUInt8(byte? value);
        string FromNullableInt16(short? value);
        string FromNullableUInt16(ushort? value);
        string FromNullableInt32(int? value);
        string FromNullableUInt32(uint? value);
        string FromNullableInt64(long? value);
        string FromNullableUInt64(ulong? value);
        string FromNullableSingle(float? value);
        string FromNullableDouble(double? value);
        string FromNullableDateTime(DateTime? value);
        /// <summary>
        /// Nullable arrays declare the array as non-null, and only elements may be null. There is
        /// no nullable string array writer, which matches the deserializer.
        /// </summary>
        string FromNullableBooleanArray(bool?[] value);
        string FromNullableInt8Array(sbyte?[] value);
        string FromNullableUInt8Array(byte?[] value);
        string FromNullableInt16Array(short?[] value);
        string FromNullableUInt16Array(ushort?[] value);
        string FromNullableInt32Array(int?[] value);
        string FromNullableUInt32Array(uint?[] value);
        string FromNullableInt64Array(long?[] value);
        string FromNullableUInt64Array(ulong?[] value);
        string FromNullableSingleArray(float?[] value);
        string FromNullableDoubleArray(double?[] value);
        string FromNullableDateTimeArray(DateTime?[] value);
    }
}
