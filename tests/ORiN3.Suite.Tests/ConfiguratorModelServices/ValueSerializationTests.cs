/*
 * Checks the text forms that the value serializers write and read back, with the serializers
 * resolved from the ORiN3s service registrations. One serializer and deserializer pair handles
 * typed scalars, arrays and their nullable forms, writing null as the bare word null. A second
 * pair handles values of unknown type: it returns the text together with an ORiN3ValueType tag,
 * and that tag must be passed back to read the text. The tests round-trip extreme values, compare
 * exact strings where the format matters, and check which inputs are refused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.ORiN3s;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModelServices
{
    /// <summary>
    /// 037's value serializers: the text form of variable values and tags that the panels show and edit, and back.
    /// </summary>
    public class ValueSerializationTests
    {
        /// <summary>
        /// Set once per instance in the constructor. xUnit builds a new instance for each test.
        /// </summary>
        private readonly IValueSerializer _serializer;
        private readonly IValueDeserializer _deserializer;
        private readonly IObjectValueSerializer _objectSerializer;
        private readonly IObjectValueDeserializer _objectDeserializer;

        public ValueSerializationTests()
        {
            // All four interfaces come from the single AddORiN3sServices registration call.
            var services = new ServiceCollection().AddORiN3sServices().BuildServiceProvider();
            _serializer = services.GetRequiredService<IValueSerializer>();
            _deserializer = services.GetRequiredService<IValueDeserializer>();
            _objectSerializer = services.GetRequiredService<IObjectValueSerializer>();
            _objectDeserializer = services.GetRequiredService<IObjectValueDeserializer>();
        }

        /// <summary>
        /// A UTC time with milliseconds, used wherever a DateTime has to round-trip exactly, Kind
        /// included.
        /// </summary>
        private static readonly DateTime Utc = new(2024, 1, 2, 3, 4, 5, 678, DateTimeKind.Utc);

        [Fact]
        public void ScalarsRoundTripInTheInvariantForm()
        {
            // The current culture is saved so the finally block can restore it even when an
            // assertion throws.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a decimal comma must not leak into the text
            try
            {
                // Booleans are written as True and False, with a capital first letter.
                Assert.Equal("True", _serializer.FromBoolean(true));
                Assert.False(_deserializer.ToBoolean(_serializer.FromBoolean(false)));
                // Signed types are tried at MinValue and unsigned types at MaxValue, the longest
                // text each type can produce.
                Assert.Equal(sbyte.MinValue, _deserializer.ToInt8(_serializer.FromInt8(sbyte.MinValue)));
                Assert.Equal(byte.MaxValue, _deserializer.ToUInt8(_serializer.FromUInt8(byte.MaxValue)));
                Assert.Equal(short.MinValue, _deserializer.ToInt16(_serializer.FromInt16(short.MinValue)));
                Assert.Equal(ushort.MaxValue, _deserializer.ToUInt16(_serializer.FromUInt16(ushort.MaxValue)));
                Assert.Equal(int.MinValue, _deserializer.ToInt32(_serializer.FromInt32(int.MinValue)));
                Assert.Equal(uint.MaxValue, _deserializer.ToUInt32(_serializer.FromUInt32(uint.MaxValue)));
                Assert.Equal(long.MinValue, _deserializer.ToInt64(_serializer.FromInt64(long.MinValue)));
                Assert.Equal(ulong.MaxValue, _deserializer.ToUInt64(_serializer.FromUInt64(ulong.MaxValue)));
                // 0.1f is written as 0.1, the short form, and with a point even under the German
                // culture.
                Assert.Equal("0.1", _serializer.FromSingle(0.1f));
                Assert.Equal(0.1f, _deserializer.ToSingle(_serializer.FromSingle(0.1f)));
                // 1.0000000000000002 is the next double above 1. It round-trips only if the
                // written text keeps full precision.
                Assert.Equal(1.0000000000000002, _deserializer.ToDouble(_serializer.FromDouble(1.0000000000000002)));
                // DateTime is written to milliseconds with an explicit offset, which is +00:00 for
                // UTC.
                Assert.Equal("2024-01-02T03:04:05.678+00:00", _serializer.FromDateTime(Utc));
                var dateTime = _deserializer.ToDateTime(_serializer.FromDateTime(Utc));
                Assert.Equal(Utc, dateTime);
                // Kind is checked on its own because DateTime equality ignores Kind.
                Assert.Equal(DateTimeKind.Utc, dateTime.Kind);
                // An offset is converted to UTC.
                Assert.Equal(new DateTime(2024, 1, 2, 0, 0, 0, DateTimeKind.Utc), _deserializer.ToDateTime("2024-01-02T09:00:00.000+09:00"));
                // Strings are quoted and inner quotes are escaped with a backslash. The comma
                // stays as it is inside the quotes.
                Assert.Equal("\"a,\\\"b\\\"\"", _serializer.FromString("a,\"b\""));
                // A non-ASCII letter, quotes and a backslash all survive the round trip.
                Assert.Equal("ä,\"b\" \\ c", _deserializer.ToString(_serializer.FromString("ä,\"b\" \\ c")));
                // A string whose text is null gets quoted, which keeps it apart from the bare null
                // that stands for a null string.
                Assert.Equal("\"null\"", _serializer.FromString("null"));
                Assert.Equal("null", _deserializer.ToString(_serializer.FromString("null")));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void NullableScalarsWriteNullAsTheBareWord()
        {
            // Any nullable type writes its null as the bare word null.
            Assert.Equal("null", _serializer.FromNullableInt32(null));
            Assert.Equal("null", _serializer.FromNullableDateTime(null));
            Assert.Null(_deserializer.ToNullableBoolean("null"));
            Assert.Null(_deserializer.ToNullableDouble("null"));
            // The plain string reader maps the bare null to a null string, unlike the quoted
            // "null" above.
            Assert.Null(_deserializer.ToString("null"));
            // Non-null values in nullable types round-trip the same way plain values do.
            Assert.Equal((sbyte)-5, _deserializer.ToNullableInt8(_serializer.FromNullableInt8(-5)));
            Assert.Equal((byte)5, _deserializer.ToNullableUInt8(_serializer.FromNullableUInt8(5)));
            Assert.Equal((short)-5, _deserializer.ToNullableInt16(_serializer.FromNullableInt16(-5)));
            Assert.Equal((ushort)5, _deserializer.ToNullableUInt16(_serializer.FromNullableUInt16(5)));
            Assert.Equal(-5, _deserializer.ToNullableInt32(_serializer.FromNullableInt32(-5)));
            Assert.Equal(5u, _deserializer.ToNullableUInt32(_serializer.FromNullableUInt32(5)));
            Assert.Equal(-5L, _deserializer.ToNullableInt64(_serializer.FromNullableInt64(-5)));
            Assert.Equal(5ul, _deserializer.ToNullableUInt64(_serializer.FromNullableUInt64(5)));
            Assert.Equal(2.5f, _deserializer.ToNullableSingle(_serializer.FromNullableSingle(2.5f)));
            Assert.Equal(2.5, _deserializer.ToNullableDouble(_serializer.FromNullableDouble(2.5)));
            Assert.Equal(Utc, _deserializer.ToNullableDateTime(_serializer.FromNullableDateTime(Utc)));
            Assert.True(_deserializer.ToNullableBoolean(_serializer.FromNullableBoolean(true)));
            // The bare word is case-sensitive: Null is not read as null, and parsing it as a
            // number fails.
            Assert.ThrowsAny<FormatException>(() => _deserializer.ToNullableInt32("Null"));
        }

        [Fact]
        public void ArraysRoundTripAsCommaJoinedElements()
        {
            // Elements are joined by commas with no brackets or spaces, but an empty array is
            // written as [].
            Assert.Equal("1,2,3", _serializer.FromInt32Array([1, 2, 3]));
            Assert.Equal("[]", _serializer.FromInt32Array([]));
            Assert.Empty(_deserializer.ToInt32Array("[]"));
            // Spaces around elements are ignored when reading.
            Assert.Equal(new[] { 1, 2, 3 }, _deserializer.ToInt32Array("1, 2 ,3"));
            // An empty string is not read as an empty array. Here the empty text throws
            // ArgumentException, while [] gives an empty array.
            Assert.Throws<ArgumentException>(() => _deserializer.ToInt32Array(string.Empty));

            Assert.Equal(new[] { true, false }, _deserializer.ToBooleanArray(_serializer.FromBooleanArray([true, false])));
            Assert.Equal(new sbyte[] { -1, 1 }, _deserializer.ToInt8Array(_serializer.FromInt8Array([-1, 1])));
            Assert.Equal(new byte[] { 0, 255 }, _deserializer.ToUInt8Array(_serializer.FromUInt8Array([0, 255])));
            Assert.Equal(new short[] { -1, 1 }, _deserializer.ToInt16Array(_serializer.FromInt16Array([-1, 1])));
            Assert.Equal(new ushort[] { 0, 65535 }, _deserializer.ToUInt16Array(_serializer.FromUInt16Array([0, 65535])));
            Assert.Equal(new uint[] { 0, uint.MaxValue }, _deserializer.ToUInt32Array(_serializer.FromUInt32Array([0, uint.MaxValue])));
            Assert.Equal(new long[] { long.MinValue }, _deserializer.ToInt64Array(_serializer.FromInt64Array([long.MinValue])));
            Assert.Equal(new ulong[] { ulong.MaxValue }, _deserializer.ToUInt64Array(_serializer.FromUInt64Array([ulong.MaxValue])));
            Assert.Equal(new[] { 1.5f, -0.25f }, _deserializer.ToSingleArray(_serializer.FromSingleArray([1.5f, -0.25f])));
            // Values near both ends of the double range are tried.
            Assert.Equal(new[] { 1e-300, 1e300 }, _deserializer.ToDoubleArray(_serializer.FromDoubleArray([1e-300, 1e300])));
            Assert.Equal(new[] { Utc, Utc.AddDays(1) }, _deserializer.ToDateTimeArray(_serializer.FromDateTimeArray([Utc, Utc.AddDays(1)])));

            // Commas and escaped quotes inside a string element do not split it.
            string[] strings = ["a,b", "say \"hi\", then \\", string.Empty];
            // The empty string element must come back as an empty string, neither dropped nor
            // turned into null.
            Assert.Equal(strings, _deserializer.ToStringArray(_serializer.FromStringArray(strings)));
        }

        [Fact]
        public void NullableArraysKeepTheirNullElements()
        {
            // A null element is written as null between commas. When reading, a space before it is
            // accepted.
            Assert.Equal("1,null,3", _serializer.FromNullableInt32Array([1, null, 3]));
            Assert.Equal(new int?[] { 1, null, 3 }, _deserializer.ToNullableInt32Array("1, null,3"));
            Assert.Equal(new bool?[] { null, true }, _deserializer.ToNullableBooleanArray(_serializer.FromNullableBooleanArray([null, true])));
            Assert.Equal(new sbyte?[] { null, -1 }, _deserializer.ToNullableInt8Array(_serializer.FromNullableInt8Array([null, -1])));
            Assert.Equal(new byte?[] { null, 1 }, _deserializer.ToNullableUInt8Array(_serializer.FromNullableUInt8Array([null, 1])));
            Assert.Equal(new short?[] { null, -1 }, _deserializer.ToNullableInt16Array(_serializer.FromNullableInt16Array([null, -1])));
            Assert.Equal(new ushort?[] { null, 1 }, _deserializer.ToNullableUInt16Array(_serializer.FromNullableUInt16Array([null, 1])));
            Assert.Equal(new uint?[] { null, 1 }, _deserializer.ToNullableUInt32Array(_serializer.FromNullableUInt32Array([null, 1])));
            Assert.Equal(new long?[] { null, -1 }, _deserializer.ToNullableInt64Array(_serializer.FromNullableInt64Array([null, -1])));
            Assert.Equal(new ulong?[] { null, 1 }, _deserializer.ToNullableUInt64Array(_serializer.FromNullableUInt64Array([null, 1])));
            Assert.Equal(new float?[] { null, 0.5f }, _deserializer.ToNullableSingleArray(_serializer.FromNullableSingleArray([null, 0.5f])));
            Assert.Equal(new double?[] { null, 0.5 }, _deserializer.ToNullableDoubleArray(_serializer.FromNullableDoubleArray([null, 0.5])));
            Assert.Equal(new DateTime?[] { null, Utc }, _deserializer.ToNullableDateTimeArray(_serializer.FromNullableDateTimeArray([null, Utc])));
            // Strings have no separate nullable array methods: a null element round-trips through
            // the plain string array pair.
            Assert.Equal(new string[] { null, "x" }, _deserializer.ToStringArray(_serializer.FromStringArray([null, "x"])));
        }

        /// <summary>
        /// Runtime values (tags, execute results) are tagged with their value type; reading the text back with
        /// that type gives the value again.
        /// </summary>
        [Fact]
        public void ObjectValuesAreTaggedWithTheirTypeAndRoundTrip()
        {
            // Each case pairs a value with the type tag FromObject must give it. Every integer
            // width appears in both a signed and an unsigned form.
            var cases = new (object Value, ORiN3ValueType Type)[]
            {
                (true, ORiN3ValueType.Boolean),
                ((sbyte)-1, ORiN3ValueType.Int8),
                ((byte)1, ORiN3ValueType.UInt8),
                ((short)-1, ORiN3ValueType.Int16),
                ((ushort)1, ORiN3ValueType.UInt16),
                (-1, ORiN3ValueType.Int32),
                (1u, ORiN3ValueType.UInt32),
                (-1L, ORiN3ValueType.Int64),
                (1ul, ORiN3ValueType.UInt64),
                (1.5f, ORiN3ValueType.Single),
                (1.5, ORiN3ValueType.Double),
                (Utc, ORiN3ValueType.DateTime),
                ("a,b", ORiN3ValueType.String),
                (new[] { true }, ORiN3ValueType.BooleanArray),
                (new sbyte[] { -1 }, ORiN3ValueType.Int8Array),
                // Unsigned arrays are told apart from the signed ones they pass for in a pattern test.
                (new byte[] { 1, 2 }, ORiN3ValueType.UInt8Array),
                (new short[] { -1 }, ORiN3ValueType.Int16Array),
                (new ushort[] { 1 }, ORiN3ValueType.UInt16Array),
                (new[] { -1 }, ORiN3ValueType.Int32Array),
                (new uint[] { 1 }, ORiN3ValueType.UInt32Array),
                (new[] { -1L }, ORiN3ValueType.Int64Array),
                (new ulong[] { 1 }, ORiN3ValueType.UInt64Array),
                (new[] { 1.5f }, ORiN3ValueType.SingleArray),
                (new[] { 1.5 }, ORiN3ValueType.DoubleArray),
                (new[] { Utc }, ORiN3ValueType.DateTimeArray),
                (new[] { "a", "b" }, ORiN3ValueType.StringArray),
                (new bool?[] { null, true }, ORiN3ValueType.NullableBooleanArray),
                (new sbyte?[] { null }, ORiN3ValueType.NullableInt8Array),
                (new byte?[] { null, 1 }, ORiN3ValueType.NullableUInt8Array),
                (new short?[] { null }, ORiN3ValueType.NullableInt16Array),
                (new ushort?[] { null }, ORiN3ValueType.NullableUInt16Array),
                (new int?[] { null, 1 }, ORiN3ValueType.NullableInt32Array),
                (new uint?[] { null }, ORiN3ValueType.NullableUInt32Array),
                (new long?[] { null }, ORiN3ValueType.NullableInt64Array),
                (new ulong?[] { null }, ORiN3ValueType.NullableUInt64Array),
                (new float?[] { null }, ORiN3ValueType.NullableSingleArray),
                (new double?[] { null }, ORiN3ValueType.NullableDoubleArray),
                (new DateTime?[] { null, Utc }, ORiN3ValueType.NullableDateTimeArray),
            };

            foreach (var (value, type) in cases)
            {
                var serialized = _objectSerializer.FromObject(value);
                // Assert.True with a message is used so that a mismatch names the CLR type and the
                // tag it received.
                Assert.True(type == serialized.Type, $"{value.GetType()}: {serialized.Type}");
                // Reading needs both the tag and the text. Assert.Equal compares array results
                // element by element with the original.
                Assert.Equal(value, _objectDeserializer.ToObject(serialized.Type, serialized.Value));
            }

            // Null has its own tag, and reading with that tag gives null back.
            var nil = _objectSerializer.FromObject(null);
            Assert.Equal(ORiN3ValueType.Null, nil.Type);
            Assert.Null(_objectDeserializer.ToObject(nil.Type, nil.Value));
        }

        [Fact]
        public void ObjectArraysAndDictionariesNestTaggedEntries()
        {
            // An object array may mix types and hold null, a typed array and another object array.
            object[] array = [1, "x", null, new[] { 1.5 }, new object[] { (byte)2 }];
            var serializedArray = _objectSerializer.FromObject(array);
            Assert.Equal(ORiN3ValueType.ObjectArray, serializedArray.Type);
            // The result is cast to object[] and compared element by element with the original.
            Assert.Equal(array, (object[])_objectDeserializer.ToObject(serializedArray.Type, serializedArray.Value));

            // A dictionary with string keys and object values may hold null and a nested
            // dictionary.
            IDictionary<string, object> dictionary = new Dictionary<string, object> { ["a"] = 1, ["b"] = "text", ["c"] = null, ["d"] = new Dictionary<string, object> { ["e"] = true } };
            var serializedDictionary = _objectSerializer.FromObject(dictionary);
            Assert.Equal(ORiN3ValueType.ObjectDictionary, serializedDictionary.Type);
            var read = (IDictionary<string, object>)_objectDeserializer.ToObject(serializedDictionary.Type, serializedDictionary.Value);
            Assert.Equal(1, read["a"]);
            Assert.Equal("text", read["b"]);
            Assert.Null(read["c"]);
            // A nested dictionary comes back as IDictionary<string, object> and can be indexed
            // again.
            Assert.Equal(true, ((IDictionary<string, object>)read["d"])["e"]);

            // A single value wrapped as an object-array entry reads back as that value.
            var wrapped = _objectSerializer.FromObjectToObjectArray(42L);
            // The tag is ObjectArray, yet reading gives back 42L itself, not a one-element array.
            Assert.Equal(ORiN3ValueType.ObjectArray, wrapped.Type);
            Assert.Equal(42L, _objectDeserializer.ToObject(wrapped.Type, wrapped.Value));
        }

        [Fact]
        public void UnsupportedValuesAndUnreadableTextAreRefused()
        {
            // FromObject throws NotSupportedException for a type it has no tag for, here
            // List<int>. TryFromObject instead returns false with a null result.
            Assert.Throws<NotSupportedException>(() => _objectSerializer.FromObject(new List<int> { 1 }));
            // A Dictionary<string, int> is refused, unlike the Dictionary<string, object> in the
            // previous test.
            Assert.False(_objectSerializer.TryFromObject(new Dictionary<string, int> { ["a"] = 1 }, out var none));
            Assert.Null(none);
            // A single unsupported element makes the whole object array fail.
            Assert.False(_objectSerializer.TryFromObject(new object[] { 1, new List<int>() }, out _));
            Assert.True(_objectSerializer.TryFromObject(7, out var seven));
            // The Int32 value 7 is written as the text 7.
            Assert.Equal("7", seven.Value);

            // For text that does not parse as the tagged type, TryToObject returns false and a
            // null result.
            Assert.False(_objectDeserializer.TryToObject(ORiN3ValueType.Int32, "seven", out var result));
            Assert.Null(result);
            // 256 is outside the UInt8 range and is refused rather than wrapped.
            Assert.False(_objectDeserializer.TryToObject(ORiN3ValueType.UInt8, "256", out _));
            // With the Null tag, even empty text succeeds and gives null.
            Assert.True(_objectDeserializer.TryToObject(ORiN3ValueType.Null, string.Empty, out var nothing));
            Assert.Null(nothing);
        }
    }
}
