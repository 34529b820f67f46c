/*
 * Exposes a device whose every address holds one 32-bit value, and lets callers view that value as
 * narrower or signed numbers. Dword and Hex reads use the stored value directly, while Word, Short
 * and Int reads reinterpret the bytes from the manager's GetValueAsBytes. Word and Short writes
 * store the 16-bit value in the low two bytes and clear the upper two. One value occupies exactly
 * one address for every access type, so value i is at address + i. The None type behaves as Dword.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// Dword単位でデバイスのアクセスを行います。
    /// </summary>
    public class DwordDeviceAccessor<T> : DeviceAccessorBase<T>
        where T : Enum
    {
        #region Constructor

        /// <summary>
        /// 各アドレス情報を指定して初期化を行います。
        /// </summary>
        /// <param name="manager">デバイスマネージャ</param>
        /// <param name="type">タイプ</param>
        public DwordDeviceAccessor(IDeviceManager<T> manager, T type)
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
            return GetDwordValue(address, length);
        }

        /// <summary>
        /// Word値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetWordValue(int address, int length)
        {
            var result = new List<ushort>();
            for (var i = 0; i < length; i++)
            {
                // Keeps only the first two bytes of the stored value, which on a little-endian
                // machine are its low 16 bits, so 0x00012345 reads as 0x2345, shown as "09029".
                result.Add(BitConverter.ToUInt16(_manager.GetValueAsBytes(_type, address + i), 0));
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
                // Reads the same low two bytes as signed, so a stored 0x0000FFFF gives -1.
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
                result.Add(_manager.GetValue(_type, address + i));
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
                // Reinterprets all 32 bits as signed, so a stored 4294967295 reads as -1.
                result.Add(BitConverter.ToInt32(_manager.GetValueAsBytes(_type, address + i), 0));
            }
            return result.Select(e => e.ToString("+0000000000;-0000000000;"));
        }

        /// <summary>
        /// Hex値を取得します。
        /// </summary>
        protected override IEnumerable<string> GetHexValue(int address, int length)
        {
            var result = new List<uint>();
            for (var i = 0; i < length; i++)
            {
                result.Add(_manager.GetValue(_type, address + i));
            }
            // Prints eight uppercase hex digits, the full width of a uint, so 255 becomes
            // "000000FF".
            return result.Select(e => e.ToString("X8"));
        }

        #endregion

        #region Set

        /// <summary>
        /// デフォルト値を設定します。
        /// </summary>
        protected override string SetDefaultValue(int address, IEnumerable<string> data)
        {
            return SetDwordValue(address, data);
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
                // The upper two bytes are cleared, so writing a word replaces the whole 32-bit
                // value. After writing 7 over 0x00012345, the stored value is 7.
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
                // -1 is stored as 0x0000FFFF, which a later Dword read shows as "0000065535" while
                // a Short read gives back -1.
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
                // All four bytes from GetBytes are stored unchanged, so any value in 0–4294967295
                // round-trips. Text outside that range throws after earlier items have been
                // written.
                var array = BitConverter.GetBytes(uint.Parse(data.ElementAt(i)));
                _manager.SetValueAsBytes(_type, address + i, array);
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
                // A negative int is stored by its bit pattern, so -1 is kept as 4294967295.
                var array = BitConverter.GetBytes(int.Parse(data.ElementAt(i)));
                _manager.SetValueAsBytes(_type, address + i, array);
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
                // Parses bare hex digits straight to a uint, up to eight significant digits, so
                // "FF" stores 255.
                var array = uint.Parse(data.ElementAt(i), NumberStyles.HexNumber);
                _manager.SetValue(_type, address + i, array);
            }
            return "OK";
        }

        #endregion
    }
}
