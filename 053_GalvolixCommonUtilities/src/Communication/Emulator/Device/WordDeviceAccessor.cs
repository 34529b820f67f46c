/*
 * Exposes a device whose every address holds one 16-bit word, kept in the low two bytes of the
 * manager's 32-bit slot with the upper two bytes written as zero. Word, Short and Hex values use
 * one address each, at address + i. Dword and Int values span two consecutive addresses, with the
 * low word at address + i*2 and the high word at address + i*2 + 1. Reads rebuild 32-bit values by
 * copying the low two bytes of each word into a four-byte buffer, and writes split them the same
 * way, so a value written with one 32-bit type reads back through the other. The None type behaves
 * as Word.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// Word単位でデバイスのアクセスを行います。
    /// </summary>
    public class WordDeviceAccessor<T> : DeviceAccessorBase<T>
        where T : Enum
    {
        #region Constructor

        /// <summary>
        /// 各アドレス情報を指定して初期化を行います。
        /// </summary>
        /// <param name="manager">デバイスマネージャ</param>
        /// <param name="type">タイプ</param>
        public WordDeviceAccessor(IDeviceManager<T> manager, T type)
            : base(manager, type)
        {
        }

        #endregion

        #region Get

        /// <summary>
        /// デフォルト値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetDefaultValue(int address, int length)
        {
            return GetWordValue(address, length);
        }

        /// <summary>
        /// Word値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetWordValue(int address, int length)
        {
            var result = new List<uint>();
            for (var i = 0; i < length; i++)
            {
                // Reads the stored uint unchanged. Writes from this class keep it within 0–65535,
                // so five digits are enough.
                result.Add(_manager.GetValue(_type, address + i));
            }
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
                // Reads the low two bytes as signed, so a stored 65535 reads as -1.
                result.Add(BitConverter.ToInt16(_manager.GetValueAsBytes(_type, address + i), 0));
            }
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
                // Value i takes two addresses, so address 10 with i = 1 reads the words at 12 and
                // 13. target[0..1] holds the low word and target[2..3] the high word, which gives
                // low + high * 65536 on a little-endian machine.
                Span<byte> target = stackalloc byte[4];
                var array = _manager.GetValueAsBytes(_type, address + (i * 2));
                target[0] = array[0];
                target[1] = array[1];
                array = _manager.GetValueAsBytes(_type, address + (i * 2) + 1);
                target[2] = array[0];
                target[3] = array[1];
                result.Add(BitConverter.ToUInt32(target.ToArray(), 0));
            }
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
                // Uses the same two-word layout as GetDwordValue, read as signed, so two words of
                // 0xFFFF give -1.
                Span<byte> target = stackalloc byte[4];
                var array = _manager.GetValueAsBytes(_type, address + (i * 2));
                target[0] = array[0];
                target[1] = array[1];
                array = _manager.GetValueAsBytes(_type, address + (i * 2) + 1);
                target[2] = array[0];
                target[3] = array[1];
                result.Add(BitConverter.ToInt32(target.ToArray(), 0));
            }
            return result.Select(e => e.ToString("+0000000000;-0000000000"));
        }

        /// <summary>
        /// Hex値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetHexValue(int address, int length)
        {
            var result = new List<uint>();
            for (var i = 0; i < length; i++)
            {
                // Prints at least four uppercase hex digits, so 4660 becomes "1234".
                result.Add(_manager.GetValue(_type, address + i));
            }
            return result.Select(e => e.ToString("X4"));
        }

        #endregion

        #region Set

        /// <summary>
        /// デフォルト値を設定します。
        /// </summary>
        protected override string SetDefaultValue(int address, IEnumerable<string> data)
        {
            return SetWordValue(address, data);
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
                // Bytes 0–1 take the parsed value and bytes 2–3 are zero, so the slot never keeps
                // bits from a wider earlier write. Text outside 0–65535 throws after earlier items
                // have been written.
                var array = BitConverter.GetBytes(ushort.Parse(data.ElementAt(i)));
                Span<byte> target = stackalloc byte[4]
                {
                    array[0], array[1],
                    0,        0
                };
                _manager.SetValueAsBytes(_type, address + i, target);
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
                // A short is stored as its 16-bit pattern, so -1 becomes 65535 in the slot and
                // reads back as -1 only through the Short view.
                var array = BitConverter.GetBytes(short.Parse(data.ElementAt(i)));
                Span<byte> target = stackalloc byte[4]
                {
                    array[0], array[1],
                    0,        0
                };
                _manager.SetValueAsBytes(_type, address + i, target);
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
                // Splits the four bytes across two words. For 65536 the bytes are [0, 0, 1, 0] on
                // a little-endian machine, so address + i*2 gets 0 and the next address gets 1,
                // and GetDwordValue joins them back to 65536.
                var array = BitConverter.GetBytes(uint.Parse(data.ElementAt(i)));
                _manager.SetValueAsBytes(_type, address + (i * 2), new byte[4] { array[0], array[1], 0, 0 });
                _manager.SetValueAsBytes(_type, address + (i * 2) + 1, new byte[4] { array[2], array[3], 0, 0 });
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
                // Uses the same split as SetDwordValue, so -1 writes 65535 into both words.
                var array = BitConverter.GetBytes(int.Parse(data.ElementAt(i)));
                _manager.SetValueAsBytes(_type, address + (i * 2), new byte[4] { array[0], array[1], 0, 0 });
                _manager.SetValueAsBytes(_type, address + (i * 2) + 1, new byte[4] { array[2], array[3], 0, 0 });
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
                // Takes bare hex digits up to FFFF, so "1234" stores 4660. More digits overflow
                // and throw.
                var array = BitConverter.GetBytes(ushort.Parse(data.ElementAt(i), NumberStyles.HexNumber));
                Span<byte> target = stackalloc byte[4]
                {
                    array[0], array[1],
                    0,        0
                };
                _manager.SetValueAsBytes(_type, address + i, target);
            }
            return "OK";
        }

        #endregion
    }
}
