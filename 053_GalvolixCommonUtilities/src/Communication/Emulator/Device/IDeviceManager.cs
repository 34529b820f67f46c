/*
 * Declares a store of device values addressed by a device-type enum and an integer address,
 * readable and writable either as a uint or as raw bytes, with an event for value changes.
 */
using System;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// 各デバイスの値を管理します。
    /// </summary>
    public interface IDeviceManager<T>
        where T : Enum
    {
        /// <summary>
        /// 値更新イベントのハンドラです。
        /// </summary>
        delegate void DeviceValueChangedEventHandler(object sender, DeviceValueChangedEventArgs<T> e);

        /// <summary>
        /// 値更新イベント
        /// </summary>
        event DeviceValueChangedEventHandler OnValueChanged;

        uint GetValue(T type, int address);

        byte[] GetValueAsBytes(T type, int address);

        void SetValue(T type, int address, uint value);

        void SetValueAsBytes(T type, int address, ReadOnlySpan<byte> value);
    }
}
