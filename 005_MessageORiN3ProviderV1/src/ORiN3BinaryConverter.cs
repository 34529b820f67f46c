/*
 * Serializes ORiN3 values to a self-describing byte format and back, where every value starts with
 * a type byte that Read uses to rebuild the same CLR type. Write and Read recurse through
 * dictionaries and object arrays, while typed one-dimensional arrays and scalars end in
 * WriteArray, WriteScalar and ReadScalar. ScalarTags and its inverse TagTypes, built once in the
 * static constructor, hold the one list of scalar types, so encoding and decoding accept the same
 * set. Decoding checks each count and string length against the bytes left and requires the input
 * to be used up exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Google.Protobuf;

namespace Message.ORiN3.Provider.V1
{
    /// <summary>
    /// Encodes the values that ORiN3 carries as raw bytes (object values, tags, event arguments, command
    /// arguments and results) and decodes them back to the same CLR types.
    /// </summary>
    /// <remarks>
    /// Each value is one type byte followed by its payload, little-endian:
    /// null; bool, sbyte, byte, short, ushort, int, uint, long, ulong, float, double, DateTime (as
    /// DateTime.ToBinary), string (UTF-8, length -1 for null); an array of any of those (count, then the
    /// elements); an array of their nullables (count, then a has-value byte and the element); object[]
    /// (count, then each element as a value); and a string-keyed dictionary (count, then key and value).
    /// </remarks>
    public static class ORiN3BinaryConverter
    {
        /// <summary>
        /// Type bytes 1 to 13 are scalars and also form the low bits of array type bytes. The
        /// values 0x30 and 0x31 leave bits 0x40 and 0x80 clear, so Read cannot take them for
        /// arrays.
        /// </summary>
        private enum Tag : byte
        {
            Null = 0,
            Bool = 1,
            Int8 = 2,
            UInt8 = 3,
            Int16 = 4,
            UInt16 = 5,
            Int32 = 6,
            UInt32 = 7,
            Int64 = 8,
            UInt64 = 9,
            Float = 10,
            Double = 11,
            DateTime = 12,
            String = 13,
            ObjectArray = 0x30,
            Dictionary = 0x31,
        }

        /// <summary>
        /// OR-ed with a scalar tag to mark an array of that type. For example, int[] gives 0x06 |
        /// 0x40 = 0x46, and with the nullable flag int?[] gives 0x86.
        /// </summary>
        private const byte ArrayFlag = 0x40;
        private const byte NullableArrayFlag = 0x80;

        /// <summary>
        /// Lookups use the exact runtime type, so an enum value or a decimal, whose types are not
        /// keys here, is refused by Write.
        /// </summary>
        private static readonly Dictionary<Type, Tag> ScalarTags = new()
        {
            [typeof(bool)] = Tag.Bool,
            [typeof(sbyte)] = Tag.Int8,
            [typeof(byte)] = Tag.UInt8,
            [typeof(short)] = Tag.Int16,
            [typeof(ushort)] = Tag.UInt16,
            [typeof(int)] = Tag.Int32,
            [typeof(uint)] = Tag.UInt32,
            [typeof(long)] = Tag.Int64,
            [typeof(ulong)] = Tag.UInt64,
            [typeof(float)] = Tag.Float,
            [typeof(double)] = Tag.Double,
            [typeof(DateTime)] = Tag.DateTime,
            [typeof(string)] = Tag.String,
        };

        /// <summary>
        /// Filled from ScalarTags in the static constructor. Each type has its own tag, so each tag
        /// maps back to one type.
        /// </summary>
        private static readonly Dictionary<Tag, Type> TagTypes = new();

        static ORiN3BinaryConverter()
        {
            foreach (var pair in ScalarTags)
            {
                TagTypes[pair.Value] = pair.Key;
            }
        }

        /// <summary>Encodes a value.</summary>
        /// <exception cref="NotSupportedException">The value holds a type that cannot be encoded.</exception>
        public static byte[] ToBinary(object value)
        {
            using var stream = new MemoryStream();
            // The writer is disposed before ToArray so its output is flushed, and leaveOpen keeps
            // the stream open for the read that follows.
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                Write(writer, value);
            }
            return stream.ToArray();
        }

        /// <summary>Encodes a dictionary (command arguments) as a ByteString.</summary>
        public static ByteString ToBytesString(IDictionary<string, object> value) => ByteString.CopyFrom(ToBinary(value));

        /// <summary>Decodes a value encoded by <see cref="ToBinary(object)"/>. No bytes decode to null.</summary>
        public static object ToObject(ReadOnlySpan<byte> data)
        {
            // An empty span and the single 0 byte that ToBinary(null) produces both decode to
            // null.
            if (data.IsEmpty)
            {
                return null;
            }
            // The span is copied into an array because MemoryStream cannot wrap a span.
            using var reader = new BinaryReader(new MemoryStream(data.ToArray()), Encoding.UTF8);
            var value = Read(reader);
            // Bytes left after one complete value mean the data is not a single encoded value, so
            // it is refused instead of being ignored.
            if (reader.BaseStream.Position != reader.BaseStream.Length)
            {
                throw new InvalidDataException("Unexpected data after the end of the value.");
            }
            return value;
        }

        /// <summary>
        /// Decodes a dictionary encoded by <see cref="ToBinary(object)"/>; the result is a
        /// <see cref="Dictionary{TKey, TValue}"/>. No bytes or a null value give an empty dictionary.
        /// </summary>
        public static IDictionary<string, object> ToDictionary(ReadOnlySpan<byte> data)
        {
            var value = ToObject(data);
            // An encoded null gives an empty dictionary, and any other kind of value, such as an
            // object[], is refused.
            return value switch
            {
                null => new Dictionary<string, object>(),
                Dictionary<string, object> dictionary => dictionary,
                _ => throw new InvalidDataException($"The data is not a dictionary. [type={value.GetType()}]"),
            };
        }

        private static void Write(BinaryWriter writer, object value)
        {
            switch (value)
            {
                case null:
                    writer.Write((byte)Tag.Null);
                    return;
                // Any IDictionary<string, object> is matched here, before the array cases, and
                // decodes as a plain Dictionary<string, object>. Pairs are written in the
                // dictionary's enumeration order.
                case IDictionary<string, object> dictionary:
                    writer.Write((byte)Tag.Dictionary);
                    writer.Write(dictionary.Count);
                    foreach (var pair in dictionary)
                    {
                        // A null key is refused here as well as on reading, because its -1 length
                        // would decode to a null key.
                        WriteString(writer, pair.Key ?? throw new NotSupportedException("A dictionary key must not be null."));
                        Write(writer, pair.Value);
                    }
                    return;
                // The exact-type check is needed because array covariance lets a string[] match
                // object[]. Without it, a string[] would decode as object[] instead of string[].
                case object[] objects when value.GetType() == typeof(object[]):
                    writer.Write((byte)Tag.ObjectArray);
                    writer.Write(objects.Length);
                    foreach (var item in objects)
                    {
                        Write(writer, item);
                    }
                    return;
                // Only one-dimensional arrays are handled here. A multidimensional array falls
                // through, finds no scalar tag and throws below.
                case Array array when array.Rank == 1:
                    WriteArray(writer, array);
                    return;
            }
            if (!ScalarTags.TryGetValue(value.GetType(), out var tag))
            {
                throw new NotSupportedException($"The type cannot be converted to ORiN3 binary. [type={value.GetType()}]");
            }
            writer.Write((byte)tag);
            WriteScalar(writer, tag, value);
        }

        private static void WriteArray(BinaryWriter writer, Array array)
        {
            var elementType = array.GetType().GetElementType();
            var underlying = Nullable.GetUnderlyingType(elementType);
            // The element type, or the underlying T of a T?, must be a scalar type, so arrays such
            // as decimal[] or object[][] are refused.
            if (ScalarTags.TryGetValue(underlying ?? elementType, out var tag) && !(underlying != null && tag == Tag.String))
            {
                writer.Write((byte)((byte)tag | (underlying == null ? ArrayFlag : NullableArrayFlag)));
                writer.Write(array.Length);
                foreach (var item in array)
                {
                    if (underlying != null)
                    {
                        // In a nullable array each element starts with a has-value byte, and a
                        // null element writes nothing more. Example: new int?[] {5, null} gives
                        // 86, then 02 00 00 00, 01, 05 00 00 00, then 00.
                        writer.Write(item != null);
                        if (item == null)
                        {
                            continue;
                        }
                    }
                    WriteScalar(writer, tag, item);
                }
                return;
            }
            throw new NotSupportedException($"The type cannot be converted to ORiN3 binary. [type={array.GetType()}]");
        }

        private static void WriteScalar(BinaryWriter writer, Tag tag, object value)
        {
            switch (tag)
            {
                case Tag.Bool: writer.Write((bool)value); break;
                case Tag.Int8: writer.Write((sbyte)value); break;
                case Tag.UInt8: writer.Write((byte)value); break;
                case Tag.Int16: writer.Write((short)value); break;
                case Tag.UInt16: writer.Write((ushort)value); break;
                case Tag.Int32: writer.Write((int)value); break;
                case Tag.UInt32: writer.Write((uint)value); break;
                case Tag.Int64: writer.Write((long)value); break;
                case Tag.UInt64: writer.Write((ulong)value); break;
                case Tag.Float: writer.Write((float)value); break;
                case Tag.Double: writer.Write((double)value); break;
                // ToBinary keeps the DateTime Kind in the 64-bit value, so FromBinary in
                // ReadScalar restores it.
                case Tag.DateTime: writer.Write(((DateTime)value).ToBinary()); break;
                case Tag.String: WriteString(writer, (string)value); break;
                default: throw new NotSupportedException($"Unknown tag. [tag={tag}]");
            }
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            if (value == null)
            {
                // Length -1 marks null, so an empty string (length 0) and null stay distinct.
                writer.Write(-1);
                return;
            }
            var bytes = Encoding.UTF8.GetBytes(value);
            // The length counts UTF-8 bytes, not characters. For example, "é" is written with
            // length 2.
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        private static object Read(BinaryReader reader)
        {
            var raw = reader.ReadByte();
            // Null, Dictionary and ObjectArray are handled first because they are neither scalars
            // nor flagged arrays.
            switch ((Tag)raw)
            {
                case Tag.Null:
                    return null;
                case Tag.Dictionary:
                    {
                        var count = ReadCount(reader);
                        var dictionary = new Dictionary<string, object>(count);
                        for (var i = 0; i < count; i++)
                        {
                            var key = ReadString(reader) ?? throw new InvalidDataException("A dictionary key is null.");
                            // A key that appears twice in the data overwrites the earlier value
                            // instead of failing.
                            dictionary[key] = Read(reader);
                        }
                        return dictionary;
                    }
                case Tag.ObjectArray:
                    {
                        var count = ReadCount(reader);
                        var objects = new object[count];
                        for (var i = 0; i < count; i++)
                        {
                            objects[i] = Read(reader);
                        }
                        return objects;
                    }
            }
            if ((raw & (ArrayFlag | NullableArrayFlag)) != 0)
            {
                var nullable = (raw & NullableArrayFlag) != 0;
                // Clearing both flag bits leaves the scalar tag. For example, 0x86 gives nullable
                // = true and tag 6 (Int32).
                var tag = (Tag)(raw & ~(ArrayFlag | NullableArrayFlag));
                // A byte with both flags set, or a nullable string array, has no meaning in the
                // format and is refused.
                if (!TagTypes.TryGetValue(tag, out var elementType) || (nullable && tag == Tag.String) || (raw & ArrayFlag) != 0 && nullable)
                {
                    throw new InvalidDataException($"Unknown type byte. [value={raw}]");
                }
                var count = ReadCount(reader);
                // In a nullable array the elements are Nullable<T> and start out null, so the ones
                // skipped by continue stay null.
                var array = Array.CreateInstance(nullable ? typeof(Nullable<>).MakeGenericType(elementType) : elementType, count);
                for (var i = 0; i < count; i++)
                {
                    if (nullable && !reader.ReadBoolean())
                    {
                        continue;
                    }
                    array.SetValue(ReadScalar(reader, tag), i);
                }
                return array;
            }
            // Any other byte must be a known scalar tag, so values such as 14 or 0x32 are refused.
            if (!TagTypes.ContainsKey((Tag)raw))
            {
                throw new InvalidDataException($"Unknown type byte. [value={raw}]");
            }
            return ReadScalar(reader, (Tag)raw);
        }

        /// <summary>
        /// Each case reads exactly the bytes that WriteScalar wrote for the same tag.
        /// </summary>
        private static object ReadScalar(BinaryReader reader, Tag tag) => tag switch
        {
            Tag.Bool => reader.ReadBoolean(),
            Tag.Int8 => reader.ReadSByte(),
            Tag.UInt8 => reader.ReadByte(),
            Tag.Int16 => reader.ReadInt16(),
            Tag.UInt16 => reader.ReadUInt16(),
            Tag.Int32 => reader.ReadInt32(),
            Tag.UInt32 => reader.ReadUInt32(),
            Tag.Int64 => reader.ReadInt64(),
            Tag.UInt64 => reader.ReadUInt64(),
            Tag.Float => reader.ReadSingle(),
            Tag.Double => reader.ReadDouble(),
            Tag.DateTime => DateTime.FromBinary(reader.ReadInt64()),
            Tag.String => ReadString(reader),
            _ => throw new InvalidDataException($"Unknown type byte. [value={(byte)tag}]"),
        };

        private static int ReadCount(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            // Every element takes at least one byte, so a count above the bytes left cannot be
            // valid. This stops a corrupt count such as 0x7FFFFFFF from allocating a huge array
            // before the read fails.
            if (count < 0 || count > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new InvalidDataException($"Invalid count. [count={count}]");
            }
            return count;
        }

        private static string ReadString(BinaryReader reader)
        {
            var length = reader.ReadInt32();
            if (length == -1)
            {
                return null;
            }
            // Any negative length other than -1, or a length longer than the bytes left, is
            // corrupt data.
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new InvalidDataException($"Invalid string length. [length={length}]");
            }
            return Encoding.UTF8.GetString(reader.ReadBytes(length));
        }
    }
}
