/*
 * Encodes scalars, strings, DateTime values, arrays, generic lists and dictionaries into a tagged
 * byte layout, and decodes that layout back. ToBinary picks a case from the runtime TypeCode,
 * writes one tag byte equal to a DataType number, then writes the payload through Fill, which
 * leaves byte order to BitConverterForLittleEndian. ToObject reads the tag and walks the payload
 * with a cursor. It steps over fixed-size items with GetDataLength and over strings with their
 * Int32 byte-length prefix. Arrays and lists carry an element tag and an Int32 count; dictionary
 * entries pair a string key with a self-tagged value and decode as Dictionary<string, object>.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Galvolix.CommonUtilities.IO
{
    /// <summary>
    /// Every encoded value is one tag byte followed by its payload; multi-byte numbers and length
    /// prefixes all go through BitConverterForLittleEndian, so encoder and decoder agree on byte
    /// order only by sharing it.
    /// </summary>
    [Obsolete]
    public static class BinaryConverter
    {
        /// <summary>
        /// The numeric values are part of the byte format: ToBinary writes them as literals (Bool 0
        /// up to Dictionary 15), so reordering or inserting members changes how existing byte
        /// arrays decode.
        /// </summary>
        public enum DataType: byte
        {
            Bool, // 1
            Byte, // 1
            SByte, // 1
            Int16, // 2
            UInt16, // 2
            Int32, // 4
            UInt32, // 4
            Int64, // 8
            UInt64, // 8
            Float, // 4
            Double, // 8
            String, // var
            DateTime, // 8
            Array,
            List,
            Dictionary
        }

        /// <summary>
        /// Writes only the payload, never the tag, and returns FillBytes' result; callers that
        /// advance a cursor add that int, so it is taken as the count of bytes written. String,
        /// Array, List and Dictionary reach the default and throw NotImplementedException, which is
        /// why ToBinary writes those layouts itself.
        /// </summary>
        private static int Fill(Span<byte> destination, DataType dataType, object target)
        {
            switch(dataType)
            {
                case DataType.Bool: return BitConverterForLittleEndian.FillBytes(destination, (bool)target);
                case DataType.Byte: return BitConverterForLittleEndian.FillBytes(destination, (byte)target);
                case DataType.SByte: return BitConverterForLittleEndian.FillBytes(destination, (sbyte)target);
                case DataType.Int16: return BitConverterForLittleEndian.FillBytes(destination, (short)target);
                case DataType.UInt16: return BitConverterForLittleEndian.FillBytes(destination, (ushort)target);
                case DataType.Int32: return BitConverterForLittleEndian.FillBytes(destination, (int)target);
                case DataType.UInt32: return BitConverterForLittleEndian.FillBytes(destination, (uint)target);
                case DataType.Int64: return BitConverterForLittleEndian.FillBytes(destination, (long)target);
                case DataType.UInt64: return BitConverterForLittleEndian.FillBytes(destination, (ulong)target);
                case DataType.Float: return BitConverterForLittleEndian.FillBytes(destination, (float)target);
                case DataType.Double: return BitConverterForLittleEndian.FillBytes(destination, (double)target);
                case DataType.DateTime:
                    // DateTime.ToBinary packs ticks and Kind into one Int64, and ToObject reverses
                    // it with DateTime.FromBinary, so the Kind survives the round trip.
                    var n = ((DateTime)target).ToBinary();
                    return BitConverterForLittleEndian.FillBytes(destination, n);
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The caller owns the returned array, which is sized exactly for the encoding. A null
        /// target throws at GetType before any case is chosen. Each scalar case allocates tag plus
        /// payload size, sets the tag and fills from offset 1; for example the Int32 value 7
        /// becomes five bytes, tag 5 followed by four payload bytes.
        /// </summary>
        public static byte[] ToBinary(object target)
        {
            var type = target.GetType();
            var typeCode = Type.GetTypeCode(type);

            switch(typeCode)
            {
                case TypeCode.Boolean:
                {
                    // The tag byte is left at its default 0, which equals DataType.Bool.
                    var ret = new byte[2];
                    Fill(ret.AsSpan().Slice(1), DataType.Bool, target);
                    return ret;
                }
                case TypeCode.Byte:
                {
                    var ret = new byte[2] { 1, 0 };
                    Fill(ret.AsSpan().Slice(1), DataType.Byte, target);
                    return ret;
                }
                case TypeCode.SByte:
                {
                    var ret = new byte[2] { 2, 0 };
                    Fill(ret.AsSpan().Slice(1), DataType.SByte, target);
                    return ret;
                }
                case TypeCode.Int16:
                {
                    var ret = new byte[3] { 3, 0, 0 };
                    Fill(ret.AsSpan().Slice(1), DataType.Int16, target);
                    return ret;
                }
                case TypeCode.UInt16:
                {
                    var ret = new byte[3] { 4, 0, 0 };
                    Fill(ret.AsSpan().Slice(1), DataType.UInt16, target);
                    return ret;
                }
                case TypeCode.Int32:
                {
                    var ret = new byte[5] { 5, 0, 0, 0, 0 };
                    Fill(ret.AsSpan().Slice(1), DataType.Int32, target);
                    return ret;
                }
                case TypeCode.UInt32:
                {
                    var ret = new byte[5] { 6, 0, 0, 0, 0 };
                    Fill(ret.AsSpan().Slice(1), DataType.UInt32, target);
                    return ret;
                }
                case TypeCode.Int64:
                {
                    // Larger buffers are zeroed by allocation and get their tag set separately;
                    // the tag still matches the DataType number (Int64 = 7).
                    var ret = new byte[9];
                    ret[0] = 7;
                    Fill(ret.AsSpan().Slice(1), DataType.Int64, target);
                    return ret;
                }
                case TypeCode.UInt64:
                {
                    var ret = new byte[9];
                    ret[0] = 8;
                    Fill(ret.AsSpan().Slice(1), DataType.UInt64, target);
                    return ret;
                }
                case TypeCode.Single:
                {
                    var ret = new byte[5] { 9, 0, 0, 0, 0 };
                    Fill(ret.AsSpan().Slice(1), DataType.Float, target);
                    return ret;
                }
                case TypeCode.Double:
                {
                    var ret = new byte[9];
                    ret[0] = 10;
                    Fill(ret.AsSpan().Slice(1), DataType.Double, target);
                    return ret;
                }
                case TypeCode.String:
                {
                    var s = (string)target;
                    // An empty string encodes as tag 11 with a zero length and no text, which
                    // ToObject turns back into string.Empty.
                    if(string.IsNullOrEmpty(s))
                    {
                        return new byte[5] { 11, 0, 0, 0, 0 };
                    }
                    // Text is UTF-16 (Encoding.Unicode), so the length prefix counts bytes, not
                    // characters: "ab" gives 4 bytes and a 9-byte result of tag, four length
                    // bytes, then 61 00 62 00.
                    var bs = System.Text.Encoding.Unicode.GetBytes(s);
                    var len = BitConverterForLittleEndian.GetBytes((int)bs.Length);
                    var ret = new byte[bs.Length + 5];
                    ret[0] = 11;
                    ret[1] = len[0];
                    ret[2] = len[1];
                    ret[3] = len[2];
                    ret[4] = len[3];
                    Array.Copy(bs, 0, ret, 5, bs.Length);
                    return ret;
                }
                case TypeCode.DateTime:
                {
                    var ret = new byte[9];
                    ret[0] = 12;
                    Fill(ret.AsSpan().Slice(1), DataType.DateTime, target);
                    return ret;
                }
                case TypeCode.Object:
                {
                    if(type.IsArray)
                    {
                        // An array type exposes a Get accessor whose return type is the element
                        // type, e.g. Int32 for int[]; ToDataType then throws
                        // NotImplementedException for element types outside the scalar, DateTime
                        // and string set.
                        var elementType = type.GetMethod("Get").ReturnType;
                        var array = (Array)target;
                        var length = array.Length;
                        var elementDataType = ToDataType(elementType);
                        if(elementDataType == DataType.String)
                        {
                            // String elements vary in size, so each is encoded first to learn the
                            // total length before the buffer is allocated. A null element makes
                            // Encoding.GetBytes throw ArgumentNullException.
                            var list = new List<byte[]>();
                            for(int i = 0; i < length; i++)
                            {
                                list.Add(System.Text.Encoding.Unicode.GetBytes((string)array.GetValue(i)));
                            }
                            // Layout is tag 13, element tag, Int32 count (header 6), then per
                            // element an Int32 byte length and its UTF-16 bytes. For {"a", ""} the
                            // sizes are (2+4)+(0+4)=10 plus 6, giving 16 bytes.
                            var ret = new byte[list.Sum(e => e.Length + 4) + 6];
                            ret[0] = 13;
                            ret[1] = (byte)DataType.String;
                            var retSpan = ret.AsSpan();
                            // The element count goes at offsets 2 to 5; element data starts at 6,
                            // where p begins.
                            Fill(retSpan.Slice(2), DataType.Int32, length);
                            int p = 6;
                            for(int i = 0; i < length; i++)
                            {
                                var slen = list[i].Length;
                                var lenBytes = BitConverterForLittleEndian.GetBytes((int)slen);
                                ret[p++] = lenBytes[0];
                                ret[p++] = lenBytes[1];
                                ret[p++] = lenBytes[2];
                                ret[p++] = lenBytes[3];
                                // Empty strings keep only their zero length prefix; p still
                                // advances by slen, which is 0.
                                if(slen != 0)
                                {
                                    Array.Copy(list[i], 0, ret, p, slen);
                                }
                                p += slen;
                            }
                            return ret;
                        }
                        else
                        {
                            // Fixed-size elements: the size is count times element width, so int[]
                            // {1,2,3} needs 12 + 6 = 18 bytes. Each Fill writes one element at p
                            // and moves p by the returned width.
                            var ret = new byte[GetArrayDataLength(length, elementType) + 6];
                            ret[0] = 13; // Array
                            ret[1] = (byte)elementDataType;
                            var retSpan = ret.AsSpan();
                            Fill(retSpan.Slice(2), DataType.Int32, length);
                            int p = 6;
                            for(int i = 0; i < length; i++)
                            {
                                var d = ret.AsSpan();
                                p += Fill(d.Slice(p), elementDataType, array.GetValue(i));
                            }
                            return ret;
                        }
                    }
                    //
                    // List
                    //
                    else if(IsListType(type))
                    {
                        // The element type comes from the first generic argument, so List<int>
                        // encodes like int[] except for its tag 14.
                        var elementType = type.GetGenericArguments()[0];
                        var list = (System.Collections.IList)target;
                        var length = list.Count;
                        var elementDataType = ToDataType(elementType);
                        if(elementDataType == DataType.String)
                        {
                            var bytes = new List<byte[]>();
                            for(int i = 0; i < length; i++)
                            {
                                bytes.Add(System.Text.Encoding.Unicode.GetBytes((string)list[i]));
                            }
                            // Same layout and size rule as string arrays above, with tag 14 in
                            // place of 13.
                            var ret = new byte[bytes.Sum(e => e.Length + 4) + 6];
                            ret[0] = 14;
                            ret[1] = (byte)DataType.String;
                            var retSpan = ret.AsSpan();
                            Fill(retSpan.Slice(2), DataType.Int32, length);
                            int p = 6;
                            for(int i = 0; i < length; i++)
                            {
                                var slen = bytes[i].Length;
                                var lenBytes = BitConverterForLittleEndian.GetBytes((int)slen);
                                ret[p++] = lenBytes[0];
                                ret[p++] = lenBytes[1];
                                ret[p++] = lenBytes[2];
                                ret[p++] = lenBytes[3];
                                if(slen != 0)
                                {
                                    Array.Copy(bytes[i], 0, ret, p, slen);
                                }
                                p += slen;
                            }
                            return ret;
                        }
                        else
                        {
                            // Fixed-size list elements follow the array layout exactly; ToObject
                            // rebuilds them as a List<T> of the matching type.
                            var ret = new byte[GetArrayDataLength(length, elementType) + 6];
                            ret[0] = 14; // List
                            ret[1] = (byte)elementDataType;
                            var retSpan = ret.AsSpan();
                            Fill(retSpan.Slice(2), DataType.Int32, length);
                            int p = 6;
                            for(int i = 0; i < length; i++)
                            {
                                var d = ret.AsSpan();
                                p += Fill(d.Slice(p), elementDataType, list[i]);
                            }
                            return ret;
                        }
                    }
                    //
                    // Dictionary
                    //
                    else if(IsDictionaryType(type))
                    {
                        // The value type is read here, but each value is encoded from its own
                        // runtime type by the recursive ToBinary call.
                        var valueType = type.GetGenericArguments()[1];
                        var dictionary = (System.Collections.IDictionary)target;
                        var count = dictionary.Count;
                        var list = new List<Tuple<byte[], byte[]>>();
                        // Keys are stored as the UTF-16 text of key.ToString(), whatever their
                        // type; each value is fully encoded, tag included, so entries can mix
                        // value types.
                        foreach(var key in dictionary.Keys)
                        {
                            list.Add(Tuple.Create(
                                System.Text.Encoding.Unicode.GetBytes(key.ToString()),
                                ToBinary(dictionary[key])
                            ));
                        }
                        // Each entry costs key bytes plus value bytes plus a 4-byte key length;
                        // the header is tag 15 and an Int32 count. For {"a": 1} that is 2 + 5 + 4
                        // = 11, plus 5, giving 16 bytes.
                        var ret = new byte[list.Sum(e => e.Item1.Length + e.Item2.Length + 4) + 5];
                        ret[0] = 15; // Dictionary
                        Fill(ret.AsSpan().Slice(1), DataType.Int32, count);
                        int p = 5;
                        // Entries are written in the order Keys was enumerated when list was
                        // built, and count matches list's length because one tuple was added per
                        // key.
                        for(int i = 0; i < count; i++)
                        {
                            var klen = list[i].Item1.Length;
                            var lenBytes = BitConverterForLittleEndian.GetBytes((int)klen);
                            ret[p++] = lenBytes[0];
                            ret[p++] = lenBytes[1];
                            ret[p++] = lenBytes[2];
                            ret[p++] = lenBytes[3];
                            if(klen != 0)
                            {
                                Array.Copy(list[i].Item1, 0, ret, p, klen);
                            }
                            // The encoded value follows the key bytes directly, with no length of
                            // its own; the decoder relies on the value's tag to find where it
                            // ends.
                            Array.Copy(list[i].Item2, 0, ret, p + klen, list[i].Item2.Length);
                            p += klen + list[i].Item2.Length;
                        }
                        return ret;
                    }
                    else
                    {
                        // Non-generic collections such as Hashtable, and generic types that are
                        // neither List<>/IList<> nor Dictionary<,>/IDictionary<,>, end here.
                        throw new Exception();
                    }
                }
                default:
                    // TypeCodes with no case, such as Char and Decimal, are rejected.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Maps array and list element types to their tag; used only for elements, so containers
        /// and other object types throw NotImplementedException.
        /// </summary>
        private static DataType ToDataType(Type type)
        {
            switch(Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return DataType.Bool;
                case TypeCode.Byte: return DataType.Byte;
                case TypeCode.SByte: return DataType.SByte;
                case TypeCode.Int16: return DataType.Int16;
                case TypeCode.UInt16: return DataType.UInt16;
                case TypeCode.Int32: return DataType.Int32;
                case TypeCode.UInt32: return DataType.UInt32;
                case TypeCode.Int64: return DataType.Int64;
                case TypeCode.UInt64: return DataType.UInt64;
                case TypeCode.Single: return DataType.Float;
                case TypeCode.Double: return DataType.Double;
                case TypeCode.DateTime: return DataType.DateTime;
                case TypeCode.String: return DataType.String;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gives the fixed payload width per tag, which the decoder uses to step its cursor; String
        /// and the container tags have no fixed width and throw NotImplementedException.
        /// </summary>
        private static int GetDataLength(DataType elementType)
        {
            switch(elementType)
            {
                case DataType.Bool:
                case DataType.Byte:
                case DataType.SByte:
                    return 1;
                case DataType.Int16:
                case DataType.UInt16:
                    return 2;
                case DataType.Int32:
                case DataType.UInt32:
                case DataType.Float:
                    return 4;
                case DataType.Int64:
                case DataType.UInt64:
                case DataType.Double:
                case DataType.DateTime:
                    return 8;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Computes the payload size of fixed-width element arrays for the encoder; string elements
        /// are not handled here, which is why both string paths size their buffer by summing
        /// encoded lengths.
        /// </summary>
        private static int GetArrayDataLength(int length, Type elementType)
        {
            switch(Type.GetTypeCode(elementType))
            {
                case TypeCode.Boolean:
                case TypeCode.SByte:
                case TypeCode.Byte:
                    return length;
                case TypeCode.Int16:
                case TypeCode.UInt16:
                    return length * 2;
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Single:
                    return length * 4;
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Double:
                case TypeCode.DateTime:
                    return length * 8;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reads the leading tag and decodes the remaining bytes; an empty span throws
        /// IndexOutOfRangeException on bytes[0]. Trailing bytes after the value are ignored.
        /// </summary>
        public static object ToObject(ReadOnlySpan<byte> bytes)
        {
            return ToObject((DataType)bytes[0], bytes.Slice(1));
        }

        /// <summary>
        /// The span starts just after the tag. Each case reads only what its layout needs, and a
        /// span that is too short throws from Slice or the reader.
        /// </summary>
        public static object ToObject(DataType type, ReadOnlySpan<byte> bytes)
        {
            switch(type)
            {
                case DataType.Bool:
                    return BitConverterForLittleEndian.ToBoolean(bytes);
                case DataType.Byte:
                    return bytes[0];
                case DataType.SByte:
                    return unchecked((sbyte)bytes[0]);
                case DataType.Int16:
                    return BitConverterForLittleEndian.ToInt16(bytes);
                case DataType.UInt16:
                    return BitConverterForLittleEndian.ToUInt16(bytes);
                case DataType.Int32:
                    return BitConverterForLittleEndian.ToInt32(bytes);
                case DataType.UInt32:
                    return BitConverterForLittleEndian.ToUInt32(bytes);
                case DataType.Int64:
                    return BitConverterForLittleEndian.ToInt64(bytes);
                case DataType.UInt64:
                    return BitConverterForLittleEndian.ToUInt64(bytes);
                case DataType.Float:
                    return BitConverterForLittleEndian.ToSingle(bytes);
                case DataType.Double:
                    return BitConverterForLittleEndian.ToDouble(bytes);
                case DataType.String:
                {
                    var len = BitConverterForLittleEndian.ToInt32(bytes);
                    // A zero or negative length yields string.Empty without reading further.
                    if(len > 0)
                    {
                        return System.Text.Encoding.Unicode.GetString(bytes.Slice(4, len).ToArray());
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                case DataType.DateTime:
                {
                    return DateTime.FromBinary(BitConverterForLittleEndian.ToInt64(bytes));
                }
                case DataType.Array:
                {
                    // After the Array tag come the element tag (offset 0) and the Int32 count
                    // (offsets 1 to 4); elements start at 5, matching the encoder's 6-byte header
                    // minus the tag.
                    var elementDataType = (DataType)bytes[0];
                    var length = BitConverterForLittleEndian.ToInt32(bytes.Slice(1));
                    if(elementDataType == DataType.String)
                    {
                        var ret = Array.CreateInstance(typeof(string), length);
                        int cursor = 5;
                        for(int i = 0; i < length; i++)
                        {
                            var len = BitConverterForLittleEndian.ToInt32(bytes.Slice(cursor));
                            if(len == 0)
                            {
                                ret.SetValue(string.Empty, i);
                            }
                            else
                            {
                                ret.SetValue(System.Text.Encoding.Unicode.GetString(bytes.Slice(cursor + 4, len).ToArray()), i);
                            }
                            // The cursor moves past the 4-byte prefix and the text, so for {"a",
                            // ""} the lengths are read at 5 and 11.
                            cursor += len + 4;
                        }
                        return ret;
                    }
                    else
                    {
                        var dataLength = GetDataLength(elementDataType);
                        // GetArrayElementType makes a typed array, so an Int32 payload comes back
                        // as int[] rather than object[].
                        var ret = Array.CreateInstance(GetArrayElementType(elementDataType), length);
                        int cursor = 5;
                        for(int i = 0; i < length; i++)
                        {
                            // Each element is decoded by the recursive call from its own offset,
                            // and the cursor then moves by the fixed width, e.g. 5, 9, 13 for
                            // Int32.
                            ret.SetValue(ToObject(elementDataType, bytes.Slice(cursor)), i);
                            cursor += dataLength;
                        }
                        return ret;
                    }
                }
                case DataType.List:
                {
                    var elementDataType = (DataType)bytes[0];
                    var length = BitConverterForLittleEndian.ToInt32(bytes.Slice(1));
                    if(elementDataType == DataType.String)
                    {
                        var ret = new List<string>();
                        int cursor = 5;
                        for(int i = 0; i < length; i++)
                        {
                            var len = BitConverterForLittleEndian.ToInt32(bytes.Slice(cursor));
                            if(len == 0)
                            {
                                ret.Add(string.Empty);
                            }
                            else
                            {
                                ret.Add(System.Text.Encoding.Unicode.GetString(bytes.Slice(cursor + 4, len).ToArray()));
                            }
                            cursor += len + 4;
                        }
                        return ret;
                    }
                    else
                    {
                        var dataLength = GetDataLength(elementDataType);
                        // The list is created through reflection as List<T> for the element type,
                        // so numbers come back typed, e.g. List<int>.
                        var ret = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(GetArrayElementType(elementDataType)));
                        int cursor = 5;
                        for(int i = 0; i < length; i++)
                        {
                            ret.Add(ToObject(elementDataType, bytes.Slice(cursor)));
                            cursor += dataLength;
                        }
                        return ret;
                    }
                }
                case DataType.Dictionary:
                {
                    // The payload starts with the Int32 entry count; entries begin at 4, each with
                    // a key length, key text and a tagged value.
                    var count = BitConverterForLittleEndian.ToInt32(bytes);
                    var ret = new Dictionary<string, object>();
                    int cursor = 4;
                    for(int i = 0; i < count; i++)
                    {
                        int len = BitConverterForLittleEndian.ToInt32(bytes.Slice(cursor));
                        cursor += 4;
                        string str = len == 0 ? string.Empty : System.Text.Encoding.Unicode.GetString(bytes.Slice(cursor, len).ToArray());
                        cursor += len;
                        object value;
                        // string
                        if(bytes[cursor] == (byte)DataType.String)
                        {
                            int valLen = BitConverterForLittleEndian.ToInt32(bytes.Slice(cursor + 1));
                            value = System.Text.Encoding.Unicode.GetString(bytes.Slice(cursor + 5, valLen).ToArray());
                            cursor += valLen + 5;
                        }
                        // otherwise
                        else
                        {
                            // Other values are decoded from their tag, and the cursor moves by 1
                            // plus the fixed width, e.g. 5 for Int32. Array, List and Dictionary
                            // values decode, but GetDataLength then throws NotImplementedException
                            // for their tags.
                            var factory = bytes.Slice(cursor);
                            DataType factoryDataType = (DataType)factory[0];
                            value = ToObject(factory);
                            cursor += GetDataLength(factoryDataType) + 1;
                        }
                        // Dictionary.Add throws ArgumentException if two encoded keys have the
                        // same text.
                        ret.Add(str, value);

                    }
                    return ret;
                }
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gives the CLR type used to build typed arrays and lists when decoding; String is handled
        /// by separate paths and is not listed.
        /// </summary>
        private static Type GetArrayElementType(DataType elementDataType)
        {
            switch(elementDataType)
            {
                case DataType.Bool: return typeof(bool);
                case DataType.Byte: return typeof(byte);
                case DataType.SByte: return typeof(sbyte);
                case DataType.Int16: return typeof(short);
                case DataType.UInt16: return typeof(ushort);
                case DataType.Int32: return typeof(int);
                case DataType.UInt32: return typeof(uint);
                case DataType.Float: return typeof(float);
                case DataType.Int64: return typeof(long);
                case DataType.UInt64: return typeof(ulong);
                case DataType.Double: return typeof(double);
                case DataType.DateTime: return typeof(DateTime);
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Forwards a byte array through its span; the first byte must be a tag.
        /// </summary>
        public static object ToObject(byte[] bytes) => ToObject(bytes.AsSpan());

        /// <summary>
        /// Compares the open generic definition with List&lt;&gt; and the list interfaces; other
        /// generic collections, such as ObservableCollection&lt;T&gt;, return false.
        /// </summary>
        [DebuggerStepThrough]
        private static bool IsListType(Type type)
        {
            return type.IsGenericType && (
                type.GetGenericTypeDefinition() == typeof(List<>)
                || type.GetGenericTypeDefinition() == typeof(System.Collections.IList)
                || type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>)
            );
        }

        /// <summary>
        /// Non-generic dictionaries fail the IsGenericType test, so they return false and ToBinary
        /// throws.
        /// </summary>
        [DebuggerStepThrough]
        private static bool IsDictionaryType(Type type)
        {
            return type.IsGenericType && (
                type.GetGenericTypeDefinition() == typeof(Dictionary<,>)
                || type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IDictionary<,>)
                || type.GetGenericTypeDefinition() == typeof(System.Collections.IDictionary)

            );
        }
    }
}
