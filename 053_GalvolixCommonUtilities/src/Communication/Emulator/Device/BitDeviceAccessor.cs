/*
 * Exposes a device whose every address holds a single on/off bit, stored by this class as 0 or 1
 * in the shared manager, and builds multi-bit numbers from consecutive addresses. Reads gather
 * eight bit addresses into one byte through ToByte, then join two or four such bytes with
 * BitConverter into 16- or 32-bit values. Writes split a parsed number into bytes and spread each
 * byte back over eight addresses with SetByte. A 16-bit value i starts at address + i*16 and a
 * 32-bit value at address + i*32, so values follow each other without gaps or overlap. The None
 * access type reads and writes the bits one per address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// ビット単位でデバイスのアクセスを行います。
    /// </summary>
    public class BitDeviceAccessor<T> : DeviceAccessorBase<T>
        where T : Enum
    {
        #region Constructor

        /// <summary>
        /// 各アドレス情報を指定して初期化を行います。
        /// </summary>
        /// <param name="manager">デバイスマネージャ</param>
        /// <param name="type">タイプ</param>
        public BitDeviceAccessor(IDeviceManager<T> manager, T type)
            : base(manager, type)
        {
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Packs the eight bit addresses address to address+7 into one byte. The value at address
        /// is passed as bit0 and the value at address+7 as bit7, and BitConverterEx.ToByte decides
        /// where each lands in the byte.
        /// </summary>
        private byte ToByte(int address)
        {
            var bit0 = _manager.GetValue(_type, address);
            var bit1 = _manager.GetValue(_type, address + 1);
            var bit2 = _manager.GetValue(_type, address + 2);
            var bit3 = _manager.GetValue(_type, address + 3);
            var bit4 = _manager.GetValue(_type, address + 4);
            var bit5 = _manager.GetValue(_type, address + 5);
            var bit6 = _manager.GetValue(_type, address + 6);
            var bit7 = _manager.GetValue(_type, address + 7);
            return ToByte(bit7, bit6, bit5, bit4, bit3, bit2, bit1, bit0);
        }
        /// <summary>
        /// Any non-zero stored value counts as a set bit, so an address holding 2 still contributes
        /// as if it held 1.
        /// </summary>
        private byte ToByte(uint bit7, uint bit6, uint bit5, uint bit4, uint bit3, uint bit2, uint bit1, uint bit0)
        {
            return BitConverterEx.ToByte(bit7 != 0, bit6 != 0, bit5 != 0, bit4 != 0, bit3 != 0, bit2 != 0, bit1 != 0, bit0 != 0);
        }

        #endregion

        #region Get

        /// <summary>
        /// デフォルト値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetDefaultValue(int address, int length)
        {
            // Returns each address's raw stored value, one string per address, and a length of
            // zero yields an empty sequence. Untouched addresses read as 0 because the manager
            // creates them on first read.
            var result = new List<uint>();
            for (var i = 0; i < length; i++)
            {
                result.Add(_manager.GetValue(_type, address + i));
            }
            return result.Select(e => e.ToString("0"));
        }

        /// <summary>
        /// Word値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetWordValue(int address, int length)
        {
            var result = new List<ushort>();
            for (var i = 0; i < length; i++)
            {
                // Word i covers 16 bit addresses starting at address + i*16. The byte from the
                // first eight goes to index 0 and the byte from the next eight to index 1, which
                // BitConverter treats as the low byte on a little-endian machine. For example,
                // address 100 with i = 1 reads bytes from 116 and 124.
                Span<byte> values = stackalloc byte[2] { ToByte(address + (i * 16)), ToByte(address + (i * 16) + 8) };
                result.Add(BitConverter.ToUInt16(values.ToArray(), 0));
            }
            // Pads to five digits, the width of 65535, so 42 becomes "00042".
            return result.Select(e => e.ToString("00000"));
        }

        /// <summary>
        /// Short値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetShortValue(int address, int length)
        {
            var result = new List<short>();
            for (var i = 0; i < length; i++)
            {
                // Uses the same two-byte layout as the Word read, but reads the bytes as signed,
                // so a word whose high byte is 0xFF comes out negative.
                var values = new byte[2] { ToByte(address + (i * 16)), ToByte(address + (i * 16) + 8) };
                result.Add(BitConverter.ToInt16(values, 0));
            }
            // Both sections carry an explicit sign, so 5 becomes "+00005" and -5 becomes "-00005".
            return result.Select(e => e.ToString("+00000;-00000;"));
        }

        /// <summary>
        /// Dword値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetDwordValue(int address, int length)
        {
            var result = new List<uint>();
            for (var i = 0; i < length; i++)
            {
                // A 32-bit value i spans 32 bit addresses from address + i*32, taken as four bytes
                // from the lowest eight addresses upwards. With address 0 and i = 1, the bytes
                // come from 32, 40, 48 and 56.
                var values = new byte[4] { ToByte(address + (i * 32)), ToByte(address + (i * 32) + 8), ToByte(address + (i * 32) + 16), ToByte(address + (i * 32) + 24) };
                result.Add(BitConverter.ToUInt32(values, 0));
            }
            // Pads to ten digits, the width of 4294967295.
            return result.Select(e => e.ToString("0000000000"));
        }

        /// <summary>
        /// Int値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetIntValue(int address, int length)
        {
            var result = new List<int>();
            for (var i = 0; i < length; i++)
            {
                // Uses the same four-byte layout as GetDwordValue, but reads the bytes as signed,
                // so all 32 bits set gives -1.
                var values = new byte[4] { ToByte(address + (i * 32)), ToByte(address + (i * 32) + 8), ToByte(address + (i * 32) + 16), ToByte(address + (i * 32) + 24) };
                result.Add(BitConverter.ToInt32(values, 0));
            }
            return result.Select(e => e.ToString("+0000000000;-0000000000"));
        }

        /// <summary>
        /// Hex値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetHexValue(int address, int length)
        {
            var result = new List<ushort>();
            for (var i = 0; i < length; i++)
            {
                var values = new byte[2] { ToByte(address + (i * 16)), ToByte(address + (i * 16) + 8) };
                result.Add(BitConverter.ToUInt16(values, 0));
            }
            // Prints at least four uppercase hex digits, so 255 becomes "00FF".
            return result.Select(e => e.ToString("X4"));
        }

        #endregion

        #region Set

        /// <summary>
        /// デフォルト値を設定します。
        /// 
        /// 0 or 1
        /// OFF or ON
        /// </summary>
        protected override string SetDefaultValue(int address, IEnumerable<string> data)
        {
            // Each item sets the bit at address + i. "0" or "OFF" stores 0 and "1" or "ON" stores
            // 1, with case ignored through ToUpper. Any other text throws, and the items before it
            // stay written.
            for (var i = 0; i < data.Count(); i++)
            {
                switch (data.ElementAt(i).ToUpper())
                {
                    case "0":
                    case "OFF":
                        _manager.SetValue(_type, address + i, 0);
                        break;
                    case "1":
                    case "ON":
                        _manager.SetValue(_type, address + i, 1);
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            return "OK";
        }

        /// <summary>
        /// Writes one byte over eight bit addresses: element k of the array from
        /// BitConverterEx.ToBits goes to address + k as 1 or 0. The manager raises its change event
        /// only for the addresses whose value actually changes.
        /// </summary>
        private void SetByte(byte target, int address)
        {
            var array = BitConverterEx.ToBits(target);
            _manager.SetValue(_type, address, array[0] ? (ushort)1 : (ushort)0);
            _manager.SetValue(_type, address + 1, array[1] ? (ushort)1 : (ushort)0);
            _manager.SetValue(_type, address + 2, array[2] ? (ushort)1 : (ushort)0);
            _manager.SetValue(_type, address + 3, array[3] ? (ushort)1 : (ushort)0);
            _manager.SetValue(_type, address + 4, array[4] ? (ushort)1 : (ushort)0);
            _manager.SetValue(_type, address + 5, array[5] ? (ushort)1 : (ushort)0);
            _manager.SetValue(_type, address + 6, array[6] ? (ushort)1 : (ushort)0);
            _manager.SetValue(_type, address + 7, array[7] ? (ushort)1 : (ushort)0);
        }

        /// <summary>
        /// Word値を設定します。
        /// 
        /// [0-65535]
        /// </summary>
        protected override string SetWordValue(int address, IEnumerable<string> data)
        {
            for (var i = 0; i < data.Count(); i++)
            {
                // Parsing throws on non-numeric text or values outside 0–65535, after earlier
                // items have been written. For 258 (0x0102) on a little-endian machine the bytes
                // are [0x02, 0x01], so 0x02 goes to the eight addresses at address + i*16 and 0x01
                // to the next eight.
                var array = BitConverter.GetBytes(ushort.Parse(data.ElementAt(i)));
                SetByte(array[0], address + (i * 16));
                SetByte(array[1], address + (i * 16) + 8);
            }
            return "OK";
        }

        /// <summary>
        /// Short値を設定します。
        /// 
        /// [-32768-+32767]
        /// </summary>
        protected override string SetShortValue(int address, IEnumerable<string> data)
        {
            for (var i = 0; i < data.Count(); i++)
            {
                // A negative short is written as its two's-complement bytes, so -1 writes 0xFF to
                // both eight-address groups.
                var array = BitConverter.GetBytes(short.Parse(data.ElementAt(i)));
                SetByte(array[0], address + (i * 16));
                SetByte(array[1], address + (i * 16) + 8);
            }
            return "OK";
        }

        /// <summary>
        /// Dword値を設定します。
        /// 
        /// [0-4294967295]
        /// </summary>
        protected override string SetDwordValue(int address, IEnumerable<string> data)
        {
            for (var i = 0; i < data.Count(); i++)
            {
                // Writes four bytes per value over 32 bit addresses, with byte index 0 at address
                // + i*32, which is the layout GetDwordValue reads back.
                var array = BitConverter.GetBytes(uint.Parse(data.ElementAt(i)));
                SetByte(array[0], address + (i * 32));
                SetByte(array[1], address + (i * 32) + 8);
                SetByte(array[2], address + (i * 32) + 16);
                SetByte(array[3], address + (i * 32) + 24);
            }
            return "OK";
        }

        /// <summary>
        /// Int値を設定します。
        /// 
        /// [-2147483648-+2147483647]
        /// </summary>
        protected override string SetIntValue(int address, IEnumerable<string> data)
        {
            for (var i = 0; i < data.Count(); i++)
            {
                // A negative int is written as its two's-complement bytes in the same four-group
                // layout as SetDwordValue.
                var array = BitConverter.GetBytes(int.Parse(data.ElementAt(i)));
                SetByte(array[0], address + (i * 32));
                SetByte(array[1], address + (i * 32) + 8);
                SetByte(array[2], address + (i * 32) + 16);
                SetByte(array[3], address + (i * 32) + 24);
            }
            return "OK";
        }

        /// <summary>
        /// Hex値を設定します。
        /// </summary>
        protected override string SetHexValue(int address, IEnumerable<string> data)
        {
            for (var i = 0; i < data.Count(); i++)
            {
                // HexNumber takes bare hex digits such as "1A2B". More than four significant
                // digits overflow and throw.
                var array = BitConverter.GetBytes(ushort.Parse(data.ElementAt(i), NumberStyles.HexNumber));
                SetByte(array[0], address + (i * 16));
                SetByte(array[1], address + (i * 16) + 8);
            }
            return "OK";
        }
        #endregion
    }
}
