/*
 * Holds every device's values as a sparse map from address to 32-bit value, one map per member of
 * T, and reports changes through OnValueChanged. An address comes into being on its first read or
 * write with value 0, so any address reads as 0 until it is set. The byte-array methods wrap
 * GetValue and SetValue with BitConverter's four-byte conversion, which lets accessors handle
 * values narrower than 32 bits.
 */
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// 各デバイスの値を管理します。
    /// </summary>
    public class DeviceManager<T> : IDeviceManager<T>
        where T : Enum
    {
        #region Private Member

        /// <summary>
        /// The outer key is the device type and the inner key the address. The inner maps are
        /// created once in the constructor and only grow.
        /// </summary>
        private readonly Dictionary<T, Dictionary<int, uint>> _devices = new Dictionary<T, Dictionary<int, uint>>();

        #endregion

        #region Constructor

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public DeviceManager()
        {
            // Creating a map for each enum member up front lets later calls index _devices[type]
            // directly. A T value that is not a declared member throws KeyNotFoundException.
            foreach (var item in Enum.GetValues(typeof(T)))
            {
                _devices.Add((T)item, new Dictionary<int, uint>());
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// アドレスがディクショナリに含まれているかをチェックし、なければ新規に作成します。
        /// </summary>
        private void CheckAddress(T type, int address)
        {
            // This also runs on reads, so reading a new address adds an entry.
            if (!_devices[type].ContainsKey(address))
            {
                _devices[type].Add(address, 0);
            }
        }

        /// <summary>
        /// 値を取得します。
        /// </summary>
        public uint GetValue(T type, int address)
        {
            CheckAddress(type, address);
            return _devices[type][address];
        }

        /// <summary>
        /// 値をbyte配列で取得します。
        /// </summary>
        public byte[] GetValueAsBytes(T type, int address)
        {
            return BitConverter.GetBytes(GetValue(type, address));
        }

        /// <summary>
        /// 値を設定します。
        /// </summary>
        public void SetValue(T type, int address, uint value)
        {
            CheckAddress(type, address);
            // The event fires only when the value actually changes, and it fires before the new
            // value is stored, so a handler that reads the manager still sees the old value.
            if (_devices[type][address] != value)
            {
                var args = new DeviceValueChangedEventArgs<T>
                {
                    Before = new DeviceValueChangedEventArgs<T>.DeviceInfo
                    {
                        Type = type,
                        Address = address,
                        Value = BitConverter.GetBytes(_devices[type][address])
                    },
                    After = new DeviceValueChangedEventArgs<T>.DeviceInfo
                    {
                        Type = type,
                        Address = address,
                        Value = BitConverter.GetBytes(value)
                    }
                };
                OnValueChanged?.Invoke(this, args);
            }
            _devices[type][address] = value;
        }

        /// <summary>
        /// 値をbyte配列で設定します。
        /// </summary>
        public void SetValueAsBytes(T type, int address, ReadOnlySpan<byte> value)
        {
            // Only the first four bytes are used, and a span shorter than four bytes makes
            // BitConverter throw.
            SetValue(type, address, BitConverter.ToUInt32(value.ToArray(), 0));
        }
        #endregion

        #region Event

        /// <summary>
        /// 値更新イベントを公開します。
        /// </summary>
        public event IDeviceManager<T>.DeviceValueChangedEventHandler OnValueChanged;

        #endregion
    }
}
