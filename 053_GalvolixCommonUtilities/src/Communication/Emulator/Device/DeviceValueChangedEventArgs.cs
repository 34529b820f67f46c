using System;

namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// デバイスの値更新イベントの情報
    /// </summary>
    public class DeviceValueChangedEventArgs<T> : EventArgs
        where T : Enum
    {
        /// <summary>
        /// 変更前情報
        /// </summary>
        public DeviceInfo Before { get; set; }
        /// <summary>
        /// 変更後情報
        /// </summary>
        public DeviceInfo After { get; set; }

        /// <summary>
        /// デバイスの情報
        /// </summary>
        public class DeviceInfo
        {
            /// <summary>
            /// デバイスタイプ
            /// </summary>
            public T Type { get; set; }
            /// <summary>
            /// アドレス
            /// </summary>
            public int Address { get; set; }
            /// <summary>
            /// 値
            /// </summary>
            public byte[] Value { get; set; }
        }
    }
}
