/*
 * Converts between a byte and its eight bits, with index 0 always the least significant bit, so
 * ToBits and the span overload of ToByte are inverses.
 */
using System;

namespace Galvolix.CommonUtilities
{
    public static class BitConverterEx
    {
        public static byte ToByte(ReadOnlySpan<bool> bits)
        {
            // The span must hold at least 8 elements, or indexing throws; elements past index 7
            // are ignored.
            return ToByte(bits[7], bits[6], bits[5], bits[4], bits[3], bits[2], bits[1], bits[0]);
        }

        public static byte ToByte(bool bit7, bool bit6, bool bit5, bool bit4, bool bit3, bool bit2, bool bit1, bool bit0)
        {
            var Bit7 = bit7 ? 0x80 : 0;
            var Bit6 = bit6 ? 0x40 : 0;
            var Bit5 = bit5 ? 0x20 : 0;
            var Bit4 = bit4 ? 0x10 : 0;
            var Bit3 = bit3 ? 0x8 : 0;
            var Bit2 = bit2 ? 0x4 : 0;
            var Bit1 = bit1 ? 0x2 : 0;
            var Bit0 = bit0 ? 0x1 : 0;

            // OR-ing the masks builds the value, e.g. only bit7 and bit0 set gives 0x80|0x1 =
            // 0x81.
            return (byte)(Bit7 | Bit6 | Bit5 | Bit4 | Bit3 | Bit2 | Bit1 | Bit0);
        }

        public static bool[] ToBits(byte target)
        {
            var bits = new bool[8];
            int i = 0;

            // For 0x05, indexes 0 and 2 become true and the rest false.
            bits[i++] = (target & (byte)0x1) != 0; //  LSB
            bits[i++] = (target & (byte)0x2) != 0;
            bits[i++] = (target & (byte)0x4) != 0;
            bits[i++] = (target & (byte)0x8) != 0;
            bits[i++] = (target & (byte)0x10) != 0;
            bits[i++] = (target & (byte)0x20) != 0;
            bits[i++] = (target & (byte)0x40) != 0;
            bits[i++] = (target & (byte)0x80) != 0;

            return bits;
        }
    }
}
