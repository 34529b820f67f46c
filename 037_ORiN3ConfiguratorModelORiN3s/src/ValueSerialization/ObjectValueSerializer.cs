/*
 * Turns any supported runtime value into a pair of an ORiN3 value-type tag and a string payload,
 * picking the tag from the value's runtime type and leaving the text of each scalar or typed array
 * to the injected value serializer. Object arrays and string-keyed dictionaries recurse through
 * FromObject for every element and are written as JSON with the shared options from
 * ValueSerializationOptions. TryFromObject runs the same path but reports any exception as false.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    internal class ObjectValueSerializer : IObjectValueSerializer
    {
        /// <summary>
        /// Set only by the constructor and not checked for null; FromObject(null) never touches it,
        /// but every other supported value does.
        /// </summary>
        private IValueSerializer _valueSerializer;

        public ObjectValueSerializer(IValueSerializer valueSerializer)
        {
            _valueSerializer = valueSerializer;
        }

        /// <summary>
        /// The catch-all means a failure inside the value serializer also yields false, not only an
        /// unsupported type; on false, result is left null.
        /// </summary>
        public bool TryFromObject(object value, [NotNullWhen(true)] out IObjectSerialized? result)
        {
            // Assigned before the try so the out parameter is definitely assigned on the catch
            // path.
            result = default;
            try
            {
                result = FromObject(value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public IObjectSerialized FromObject(object value)
        {
            // The unsigned arrays are matched by exact type before the switch because the CLR lets
            // a byte[] pass as an sbyte[] (and ushort[] as short[], uint[] as int[], ulong[] as
            // long[]); a type pattern such as sbyte[] would otherwise catch them and tag them as
            // signed.
            if (value != null)
            {
                if (value.GetType() == typeof(byte[]))
                {
                    return new ObjectSerialized(ORiN3ValueType.UInt8Array, _valueSerializer.FromUInt8Array((byte[])value));
                }
                if (value.GetType() == typeof(UInt16[]))
                {
                    return new ObjectSerialized(ORiN3ValueType.UInt16Array, _valueSerializer.FromUInt16Array((UInt16[])value));
                }

                if (value.GetType() == typeof(UInt32[]))
                {
                    return new ObjectSerialized(ORiN3ValueType.UInt32Array, _valueSerializer.FromUInt32Array((UInt32[])value));
                }
                if (value.GetType() == typeof(UInt64[]))
                {
                    return new ObjectSerialized(ORiN3ValueType.UInt64Array, _valueSerializer.FromUInt64Array((UInt64[])value));
                }
            }

            // Order matters: the first matching case wins, so more general patterns such as
            // object[] must stay below the specific ones.
            switch (value)
            {
                // Null is tagged Null with an empty value text; this case must stay before any type
                // pattern, which null never matches.
                case null:
                    return new ObjectSerialized(ORiN3ValueType.Null, string.Empty);

                // Matches the boxed type exactly, with no widening: a boxed int 5 becomes Int32
                // and a boxed long stays Int64; a boxed int? arrives here as a plain int or as
                // null.
                case bool it:
                    return new ObjectSerialized(ORiN3ValueType.Boolean, _valueSerializer.FromBoolean(it));
                case sbyte it:
                    return new ObjectSerialized(ORiN3ValueType.Int8, _valueSerializer.FromInt8(it));
                case byte it:
                    return new ObjectSerialized(ORiN3ValueType.UInt8, _valueSerializer.FromUInt8(it));
                case short it:
                    return new ObjectSerialized(ORiN3ValueType.Int16, _valueSerializer.FromInt16(it));
                case UInt16 it:
                    return new ObjectSerialized(ORiN3ValueType.UInt16, _valueSerializer.FromUInt16(it));
                case int it:
                    return new ObjectSerialized(ORiN3ValueType.Int32, _valueSerializer.FromInt32(it));
                case uint it:
                    return new ObjectSerialized(ORiN3ValueType.UInt32, _valueSerializer.FromUInt32(it));
                case long it:
                    return new ObjectSerialized(ORiN3ValueType.Int64, _valueSerializer.FromInt64(it));
                case ulong it:
                    return new ObjectSerialized(ORiN3ValueType.UInt64, _valueSerializer.FromUInt64(it));
                case float it:
                    return new ObjectSerialized(ORiN3ValueType.Single, _valueSerializer.FromSingle(it));
                case double it:
                    return new ObjectSerialized(ORiN3ValueType.Double, _valueSerializer.FromDouble(it));
                case DateTime it:
                    return new ObjectSerialized(ORiN3ValueType.DateTime, _valueSerializer.FromDateTime(it));
                case string it:
                    return new ObjectSerialized(ORiN3ValueType.String, _valueSerializer.FromString(it));

                // Reached only by genuinely signed arrays, since the unsigned ones of the same
                // size have already returned above.
                case bool[] it:
                    return new ObjectSerialized(ORiN3ValueType.BooleanArray, _valueSerializer.FromBooleanArray(it));
                case sbyte[] it:
                    return new ObjectSerialized(ORiN3ValueType.Int8Array, _valueSerializer.FromInt8Array(it));
                case short[] it:
                    return new ObjectSerialized(ORiN3ValueType.Int16Array, _valueSerializer.FromInt16Array(it));
                case int[] it:
                    return new ObjectSerialized(ORiN3ValueType.Int32Array, _valueSerializer.FromInt32Array(it));
                case long[] it:
                    return new ObjectSerialized(ORiN3ValueType.Int64Array, _valueSerializer.FromInt64Array(it));
                case float[] it:
                    return new ObjectSerialized(ORiN3ValueType.SingleArray, _valueSerializer.FromSingleArray(it));
                case double[] it:
                    return new ObjectSerialized(ORiN3ValueType.DoubleArray, _valueSerializer.FromDoubleArray(it));
                case DateTime[] it:
                    return new ObjectSerialized(ORiN3ValueType.DateTimeArray, _valueSerializer.FromDateTimeArray(it));
                case string[] it:
                    return new ObjectSerialized(ORiN3ValueType.StringArray, _valueSerializer.FromStringArray(it));

                // Nullable arrays get their own Nullable tags so null elements survive; a plain
                // bool[] never reaches here because bool[] is matched first.
                case bool?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableBooleanArray, _valueSerializer.FromNullableBooleanArray(it));
                case sbyte?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableInt8Array, _valueSerializer.FromNullableInt8Array(it));
                case byte?[] it:
                    // Unlike the plain unsigned arrays, Nullable<byte>[] and Nullable<sbyte>[] are
                    // not interchangeable at runtime, so these can be ordinary type patterns.
                    return new ObjectSerialized(ORiN3ValueType.NullableUInt8Array, _valueSerializer.FromNullableUInt8Array(it));
                case short?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableInt16Array, _valueSerializer.FromNullableInt16Array(it));
                case UInt16?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableUInt16Array, _valueSerializer.FromNullableUInt16Array(it));
                case int?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableInt32Array, _valueSerializer.FromNullableInt32Array(it));
                case UInt32?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableUInt32Array, _valueSerializer.FromNullableUInt32Array(it));
                case long?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableInt64Array, _valueSerializer.FromNullableInt64Array(it));
                case UInt64?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableUInt64Array, _valueSerializer.FromNullableUInt64Array(it));
                case float?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableSingleArray, _valueSerializer.FromNullableSingleArray(it));
                case double?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableDoubleArray, _valueSerializer.FromNullableDoubleArray(it));
                case DateTime?[] it:
                    return new ObjectSerialized(ORiN3ValueType.NullableDateTimeArray, _valueSerializer.FromNullableDateTimeArray(it));

                // Matches only arrays whose runtime element type is a reference type, so a
                // string[] is already taken above; each element is tagged on its own, e.g. { 1,
                // "a" } becomes a JSON array of an Int32 entry and a String entry.
                case object[] it:
                    // A nested array or dictionary inside is handled by the same recursion; one
                    // unsupported element throws and fails the whole array.
                    return new ObjectSerialized(ORiN3ValueType.ObjectArray, FromObjectArray(it));
                // Keys stay as given and each value is tagged on its own; a null value becomes a
                // Null entry rather than being dropped.
                case IDictionary<string, object> it:
                    // Only IDictionary<string, object> matches; a Dictionary<string, int> does
                    // not, because the interface is invariant, and falls through to the default
                    // case.
                    return new ObjectSerialized(ORiN3ValueType.ObjectDictionary, FromDictionary(it));

                default:
                    // For example a decimal, a char or a List<int>; TryFromObject turns this into
                    // false.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Select keeps element order and count, so the JSON array lines up index by index with the
        /// input; an empty input gives an empty JSON array.
        /// </summary>
        private string FromObjectArray(object[] value)
        {
            return System.Text.Json.JsonSerializer.Serialize(value
                .Select(FromObject).ToArray(), ValueSerializationOptions.JsonSerializerOptions);
        }

        /// <summary>
        /// Wraps a single value as a one-entry ObjectArray payload; the JSON is of one tagged object, not
        /// an array of them.
        /// </summary>
        public IObjectSerialized FromObjectToObjectArray(object value)
        {
            // A null value still succeeds here and becomes a Null entry inside the payload.
            var objectSerialized = FromObject(value);
            return new ObjectSerialized(ORiN3ValueType.ObjectArray,
                System.Text.Json.JsonSerializer.Serialize(objectSerialized, ValueSerializationOptions.JsonSerializerOptions));
        }

        /// <summary>
        /// Builds a new dictionary, so the caller's dictionary is not modified; an empty dictionary
        /// gives an empty JSON object.
        /// </summary>
        private string FromDictionary(IDictionary<string, object> value)
        {
            return System.Text.Json.JsonSerializer.Serialize(value.ToDictionary(it => it.Key, it => FromObject(it.Value)), ValueSerializationOptions.JsonSerializerOptions);
        }

        /// <summary>
        /// Private so callers only ever see IObjectSerialized; as a record, two instances with the
        /// same Type and Value compare equal.
        /// </summary>
        private record ObjectSerialized(
            ORiN3ValueType Type,
            string Value) : IObjectSerialized;

    }
}
