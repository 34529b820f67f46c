/*
 * Converts primitive values to and from little-endian bytes, using BinaryPrimitives for the
 * multi-byte types so the result does not depend on the machine's byte order. The FillBytes
 * overloads write into a span the caller owns and return how many bytes they wrote, so a caller
 * can advance an offset through one buffer. GetBytes wraps the int overload in a fresh array, and
 * the To* methods read back from the start of a span.
 */
using System;
using System.Buffers.Binary;

namespace Galvolix.CommonUtilities
{
    /// <summary>
    /// BitConverter that always reads and writes little-endian, whatever the machine's byte order.
    /// FillBytes writes at the start of destination and returns the count of bytes written.
    /// </summary>
    public static class BitConverterForLittleEndian
    {
        /// <summary>
        /// A bool takes a single byte, 1 or 0; an empty span throws on the index.
        /// </summary>
        public static int FillBytes(Span<byte> destination, bool value) { destination[0] = value ? (byte)1 : (byte)0; return 1; }
        public static int FillBytes(Span<byte> destination, byte value) { destination[0] = value; return 1; }
        /// <summary>
        /// The unchecked cast keeps the bit pattern, so -1 is written as 0xFF.
        /// </summary>
        public static int FillBytes(Span<byte> destination, sbyte value) { destination[0] = unchecked((byte)value); return 1; }
        public static int FillBytes(Span<byte> destination, short value) { BinaryPrimitives.WriteInt16LittleEndian(destination, value); return 2; }
        public static int FillBytes(Span<byte> destination, ushort value) { BinaryPrimitives.WriteUInt16LittleEndian(destination, value); return 2; }
        /// <summary>
        /// Example: 0x01020304 is written as 04 03 02 01 and 4 is returned; a span shorter than 4
        /// bytes throws.
        /// </summary>
        public static int FillBytes(Span<byte> destination, int value) { BinaryPrimitives.WriteInt32LittleEndian(destination, value); return 4; }
        public static int FillBytes(Span<byte> destination, uint value) { BinaryPrimitives.WriteUInt32LittleEndian(destination, value); return 4; }
        public static int FillBytes(Span<byte> destination, long value) { BinaryPrimitives.WriteInt64LittleEndian(destination, value); return 8; }
        public static int FillBytes(Span<byte> destination, ulong value) { BinaryPrimitives.WriteUInt64LittleEndian(destination, value); return 8; }
        public static int FillBytes(Span<byte> destination, float value) { BinaryPrimitives.WriteSingleLittleEndian(destination, value); return 4; }
        public static int FillBytes(Span<byte> destination, double value) { BinaryPrimitives.WriteDoubleLittleEndian(destination, value); return 8; }

        public static byte[] GetBytes(int value)
        {
            var bytes = new byte[4];
            FillBytes(bytes, value);
            return bytes;
        }

        /// <summary>
        /// Any non-zero byte reads as true, not only the 1 that FillBytes writes.
        /// </summary>
        public static bool ToBoolean(ReadOnlySpan<byte> bytes) => bytes[0] != 0;
        /// <summary>
        /// Reads only the first bytes the type needs; extra bytes are ignored, and too few throw.
        /// </summary>
        public static short ToInt16(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadInt16LittleEndian(bytes);
        public static ushort ToUInt16(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadUInt16LittleEndian(bytes);
        public static int ToInt32(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadInt32LittleEndian(bytes);
        public static uint ToUInt32(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadUInt32LittleEndian(bytes);
        public static long ToInt64(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadInt64LittleEndian(bytes);
        public static ulong ToUInt64(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadUInt64LittleEndian(bytes);
        public static float ToSingle(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadSingleLittleEndian(bytes);
        public static double ToDouble(ReadOnlySpan<byte> bytes) => BinaryPrimitives.ReadDoubleLittleEndian(bytes);
    }
}
