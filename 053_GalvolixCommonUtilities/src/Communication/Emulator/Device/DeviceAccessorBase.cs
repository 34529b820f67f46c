/*
 * Base for accessors that read and write one device type held in an IDeviceManager, converting
 * between stored values and strings. GetValue and SetValue are the only public entry points. Each
 * picks one protected hook from the DeviceAccessType and passes its arguments through unchanged,
 * so a subclass decides how many stored addresses one value spans and how it is formatted or
 * parsed. Reads return one string per requested value, and writes return the status string the
 * chosen hook produces.
 */
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// デバイス単位のアクセス処理の基底クラスです。
    /// </summary>
    public abstract class DeviceAccessorBase<T>
        where T : Enum
    {
        #region Member

        /// <summary>
        /// Value store that every hook reads and writes. It is passed in rather than created here,
        /// so several accessors given the same manager see each other's writes.
        /// </summary>
        protected readonly IDeviceManager<T> _manager;
        /// <summary>
        /// Selects which device's address space in the manager this accessor works on, and it stays
        /// fixed for the accessor's lifetime.
        /// </summary>
        protected readonly T _type;

        #endregion

        #region Constructor

        /// <summary>
        /// 各アドレス情報を指定して初期化を行います。
        /// </summary>
        /// <param name="manager">デバイスマネージャ</param>
        /// <param name="type">タイプ</param>
        public DeviceAccessorBase(IDeviceManager<T> manager, T type)
        {
            _manager = manager;
            _type = type;
        }

        #endregion

        #region Get

        /// <summary>
        /// デフォルト値を取得します。
        /// </summary>
        protected abstract IEnumerable<string> GetDefaultValue(int address, int length);

        /// <summary>
        /// Word値を取得します。
        /// </summary>
        protected abstract IEnumerable<string> GetWordValue(int address, int length);

        /// <summary>
        /// Short値を取得します。
        /// </summary>
        protected abstract IEnumerable<string> GetShortValue(int address, int length);

        /// <summary>
        /// Dword値を取得します。
        /// </summary>
        protected abstract IEnumerable<string> GetDwordValue(int address, int length);

        /// <summary>
        /// Int値を取得します。
        /// </summary>
        protected abstract IEnumerable<string> GetIntValue(int address, int length);

        /// <summary>
        /// Hex値を取得します。
        /// </summary>
        protected abstract IEnumerable<string> GetHexValue(int address, int length);

        /// <summary>
        /// 値を取得します。
        /// </summary>
        /// <param name="address">先頭アドレス</param>
        /// <param name="length">取得数</param>
        /// <param name="accessType">アクセスタイプ</param>
        /// <returns>結果</returns>
        public IEnumerable<string> GetValue(int address, int length, DeviceAccessType accessType)
        {
            // None maps to the subclass's own unit (single bits, words or dwords), while the other
            // types reinterpret the same storage. length counts values of the chosen type, not
            // stored addresses, so Dword with length 2 covers 64 bit addresses in
            // BitDeviceAccessor.
            switch (accessType)
            {
                case DeviceAccessType.None:
                    return GetDefaultValue(address, length);
                case DeviceAccessType.Word:
                    return GetWordValue(address, length);
                case DeviceAccessType.Short:
                    return GetShortValue(address, length);
                case DeviceAccessType.Dword:
                    return GetDwordValue(address, length);
                case DeviceAccessType.Int:
                    return GetIntValue(address, length);
                case DeviceAccessType.Hex:
                    return GetHexValue(address, length);
                default:
                    // Any access type value not listed above throws before anything is read.
                    throw new NotImplementedException();
            }
        }

        #endregion

        #region Set

        /// <summary>
        /// デフォルト値を設定します。
        /// </summary>
        protected abstract string SetDefaultValue(int address, IEnumerable<string> data);

        /// <summary>
        /// Word値を設定します。
        /// </summary>
        protected abstract string SetWordValue(int address, IEnumerable<string> data);

        /// <summary>
        /// Short値を設定します。
        /// </summary>
        protected abstract string SetShortValue(int address, IEnumerable<string> data);

        /// <summary>
        /// Dword値を設定します。
        /// </summary>
        protected abstract string SetDwordValue(int address, IEnumerable<string> data);

        /// <summary>
        /// Int値を設定します。
        /// </summary>
        protected abstract string SetIntValue(int address, IEnumerable<string> data);

        /// <summary>
        /// Hex値を設定します。
        /// </summary>
        protected abstract string SetHexValue(int address, IEnumerable<string> data);

        /// <summary>
        /// 値を設定します。
        /// </summary>
        public string SetValue(int address, IEnumerable<string> data, DeviceAccessType accessType)
        {
            // Dispatches like GetValue. The position of each item in data decides its address, so
            // the number of items sets how far the write reaches.
            switch (accessType)
            {
                case DeviceAccessType.None:
                    return SetDefaultValue(address, data);
                case DeviceAccessType.Word:
                    return SetWordValue(address, data);
                case DeviceAccessType.Short:
                    return SetShortValue(address, data);
                case DeviceAccessType.Dword:
                    return SetDwordValue(address, data);
                case DeviceAccessType.Int:
                    return SetIntValue(address, data);
                case DeviceAccessType.Hex:
                    return SetHexValue(address, data);
                default:
                    // Any access type value not listed above throws before anything is written.
                    throw new NotImplementedException();
            }
        }

        #endregion
    }
}
