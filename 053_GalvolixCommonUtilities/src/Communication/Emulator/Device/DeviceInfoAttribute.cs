using System;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// 各デバイスの最小最大を定義する属性です。
    /// </summary>
    public class DeviceInfoAttribute : Attribute
    {
        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="min">最小</param>
        /// <param name="max">最大</param>
        /// <param name="addressType">アドレスタイプ</param>
        /// <param name="deviceSize">デバイスサイズ</param>
        public DeviceInfoAttribute(int min, int max, AddressType addressType, DeviceSize deviceSize)
        {
            // The constructor only stores these values. Nothing here checks that min is not
            // greater than max.
            Min = min;
            Max = max;
            AddressType = addressType;
            DeviceSize = deviceSize;
        }

        /// <summary>
        /// 最小
        /// </summary>
        public int Min { get; }
        /// <summary>
        /// 最大
        /// </summary>
        public int Max { get; }
        /// <summary>
        /// アドレスタイプ
        /// </summary>
        public AddressType AddressType { get; }
        /// <summary>
        /// デバイスサイズ
        /// </summary>
        public DeviceSize DeviceSize { get; }
    }
}
