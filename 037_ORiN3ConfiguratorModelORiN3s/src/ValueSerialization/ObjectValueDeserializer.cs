/*
 * Converts a string into a typed object chosen by an ORiN3 value type. Scalar, typed-array and
 * nullable-array kinds are handed to the injected value deserializer. ObjectArray and
 * ObjectDictionary text is parsed as JSON into IObjectSerialized entries, each carrying its own
 * type and string value. Each entry is fed back through ToObject, so the private helpers and the
 * public dispatch recurse through any nesting depth. TryToObject wraps the same path and turns any
 * exception into false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;

namespace ORiN3.Configurator.Model.ORiN3s.ValueSerialization;

/// <summary>
/// Represents a deserializer used for converting string values to objects.
/// </summary>
internal class ObjectValueDeserializer : IObjectValueDeserializer
{
    /// <summary>
    /// Target of every scalar, typed-array and nullable-array branch of ToObject; assigned only in
    /// the constructor.
    /// </summary>
    private IValueDeserializer _valueDeserializer;

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectValueDeserializer"/> class.
    /// </summary>
    /// <param name="valueDeserializer">The value deserializer used for deserializing object values.</param>
    public ObjectValueDeserializer(IValueDeserializer valueDeserializer)
    {
        // Stored as given with no check, so the delegated branches of ToObject are the first code
        // to use it.
        this._valueDeserializer = valueDeserializer;
    }

    /// <summary>
    /// Converts the specified string value to an object of the specified value type.
    /// </summary>
    /// <param name="valueType">The type of the object value.</param>
    /// <param name="value">The string value to convert.</param>
    /// <param name="result">When this method returns, contains the converted object value, if the conversion succeeded, or null if the conversion failed.</param>
    /// <returns><c>true</c> if the conversion is successful; otherwise, <c>false</c>.</returns>
    public bool TryToObject(ORiN3ValueType valueType, string value, out object? result)
    {
        // Assigned up front so the out parameter also holds null on the failure path.
        result = null;
        // A successful Null conversion returns true with result null, so a null result alone does
        // not signal failure.
        try
        {
            result = this.ToObject(valueType, value);
            return true;
        }
        catch
        {
            // The bare catch covers every exception type. This includes JSON parse errors, the
            // InvalidOperationException for an unmatched type or a dictionary entry missing its
            // value, and anything the value deserializer throws. The caller only sees false.
            return false;
        }
    }

    /// <summary>
    /// Converts the specified string value to an object of the specified value type.
    /// </summary>
    /// <param name="valueType">The type of the value.</param>
    /// <param name="value">The string value to convert.</param>
    /// <returns>The deserialized object value.</returns>
    public object? ToObject(ORiN3ValueType valueType, string value)
    {
        // For ObjectArray, leading whitespace is ignored and a leading '[' selects the array path.
        // For example, "[{...},{...}]" yields an object?[] of length 2, while a lone "{...}"
        // yields that one converted value rather than a one-element array.
        return valueType switch
        {
            ORiN3ValueType.Boolean => this._valueDeserializer.ToBoolean(value),
            ORiN3ValueType.Int8 => this._valueDeserializer.ToInt8(value),
            ORiN3ValueType.UInt8 => this._valueDeserializer.ToUInt8(value),
            ORiN3ValueType.Int16 => this._valueDeserializer.ToInt16(value),
            ORiN3ValueType.UInt16 => this._valueDeserializer.ToUInt16(value),
            ORiN3ValueType.Int32 => this._valueDeserializer.ToInt32(value),
            ORiN3ValueType.UInt32 => this._valueDeserializer.ToUInt32(value),
            ORiN3ValueType.Int64 => this._valueDeserializer.ToInt64(value),
            ORiN3ValueType.UInt64 => this._valueDeserializer.ToUInt64(value),
            ORiN3ValueType.Single => this._valueDeserializer.ToSingle(value),
            ORiN3ValueType.Double => this._valueDeserializer.ToDouble(value),
            ORiN3ValueType.DateTime => this._valueDeserializer.ToDateTime(value),
            ORiN3ValueType.String => this._valueDeserializer.ToString(value),
            ORiN3ValueType.BooleanArray => this._valueDeserializer.ToBooleanArray(value),
            ORiN3ValueType.Int8Array => this._valueDeserializer.ToInt8Array(value),
            ORiN3ValueType.UInt8Array => this._valueDeserializer.ToUInt8Array(value),
            ORiN3ValueType.Int16Array => this._valueDeserializer.ToInt16Array(value),
            ORiN3ValueType.UInt16Array => this._valueDeserializer.ToUInt16Array(value),
            ORiN3ValueType.Int32Array => this._valueDeserializer.ToInt32Array(value),
            ORiN3ValueType.UInt32Array => this._valueDeserializer.ToUInt32Array(value),
            ORiN3ValueType.Int64Array => this._valueDeserializer.ToInt64Array(value),
            ORiN3ValueType.UInt64Array => this._valueDeserializer.ToUInt64Array(value),
            ORiN3ValueType.SingleArray => this._valueDeserializer.ToSingleArray(value),
            ORiN3ValueType.DoubleArray => this._valueDeserializer.ToDoubleArray(value),
            ORiN3ValueType.DateTimeArray => this._valueDeserializer.ToDateTimeArray(value),
            ORiN3ValueType.StringArray => this._valueDeserializer.ToStringArray(value),
            ORiN3ValueType.NullableBooleanArray => this._valueDeserializer.ToNullableBooleanArray(value),
            ORiN3ValueType.NullableInt8Array => this._valueDeserializer.ToNullableInt8Array(value),
            ORiN3ValueType.NullableUInt8Array => this._valueDeserializer.ToNullableUInt8Array(value),
            ORiN3ValueType.NullableInt16Array => this._valueDeserializer.ToNullableInt16Array(value),
            ORiN3ValueType.NullableUInt16Array => this._valueDeserializer.ToNullableUInt16Array(value),
            ORiN3ValueType.NullableInt32Array => this._valueDeserializer.ToNullableInt32Array(value),
            ORiN3ValueType.NullableUInt32Array => this._valueDeserializer.ToNullableUInt32Array(value),
            ORiN3ValueType.NullableInt64Array => this._valueDeserializer.ToNullableInt64Array(value),
            ORiN3ValueType.NullableUInt64Array => this._valueDeserializer.ToNullableUInt64Array(value),
            ORiN3ValueType.NullableSingleArray => this._valueDeserializer.ToNullableSingleArray(value),
            ORiN3ValueType.NullableDoubleArray => this._valueDeserializer.ToNullableDoubleArray(value),
            ORiN3ValueType.NullableDateTimeArray => this._valueDeserializer.ToNullableDateTimeArray(value),
            ORiN3ValueType.Null => null,
            ORiN3ValueType.ObjectArray => value.Trim().StartsWith('[') ? this.ToObjectArray(value) : this.ToObject(value),
            ORiN3ValueType.ObjectDictionary => this.ToObjectDictionary(value),
            _ => throw new System.InvalidOperationException(),
        };
    }

    /// <summary>
    /// Reads one serialized entry and converts its string value according to the type recorded in
    /// the entry itself.
    /// </summary>
    private object? ToObject(string value)
    {
        // Uses the same shared JsonSerializerOptions as the array and dictionary helpers, so all
        // three read entries alike.
        var objectValue = JsonSerializer.Deserialize<IObjectSerialized>(value, ValueSerializationOptions.JsonSerializerOptions);
        // If the entry's own type is ObjectArray or ObjectDictionary, its value string is parsed
        // as JSON again, one nesting level per call.
        return this.ToObject(objectValue.Type, objectValue.Value);
    }

    /// <summary>
    /// Converts each element by its own type, so one array can mix kinds.
    /// </summary>
    private object?[] ToObjectArray(string value)
    {
        // The input must be a JSON array whose elements each deserialize as IObjectSerialized.
        var objects = JsonSerializer.Deserialize<IObjectSerialized?[]>(value, ValueSerializationOptions.JsonSerializerOptions);
        // The output keeps the JSON element order and length. Elements typed Null become null
        // slots.
        return objects.Select(it => this.ToObject(it.Type, it.Value)).ToArray()!;
    }

    /// <summary>
    /// Builds a string-keyed map whose values are each converted by the type stored in their own
    /// entry.
    /// </summary>
    private IDictionary<string, object> ToObjectDictionary(string value)
    {
        // Keys come straight from the JSON property names.
        var objects = JsonSerializer.Deserialize<Dictionary<string, IObjectSerialized?>>(value, ValueSerializationOptions.JsonSerializerOptions);
        // Each pair is converted independently; the first failing value aborts the whole
        // dictionary.
        return objects.ToDictionary(it => it.Key, it =>
        {
            // Only an entry typed Null may carry a null value, and it maps to null under its key.
            // Any other type with a null value is rejected here before conversion.
            if (it.Value.Type != ORiN3ValueType.Null && it.Value.Value is null)
            {
                // Through TryToObject this becomes a false result rather than a partial
                // dictionary.
                throw new System.InvalidOperationException();
            }

            // Goes back through the public dispatch, so nested arrays and dictionaries inside a
            // value are expanded too.
            return this.ToObject(it.Value.Type, it.Value.Value)!;
        });
    }
}
