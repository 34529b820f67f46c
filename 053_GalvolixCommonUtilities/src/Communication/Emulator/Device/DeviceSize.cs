namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// デバイス1アドレスの大きさです(BitDeviceAccessor, WordDeviceAccessor, DwordDeviceAccessor に対応)。
    /// </summary>
    public enum DeviceSize
    {
        Bit,
        Word,
        Dword,
    }
}
