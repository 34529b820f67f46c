/*
 * Lists the value formats for getting and setting, with None meaning the device's default.
 */
namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// 値の取得・設定時の形式です。None はデバイス既定の形式です。
    /// </summary>
    public enum DeviceAccessType
    {
        None,
        Word,
        Short,
        Dword,
        Int,
        Hex,
    }
}
