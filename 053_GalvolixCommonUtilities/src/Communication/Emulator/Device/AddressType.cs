/*
 * Lists the three number bases a device address can be written in.
 */
namespace Galvolix.CommonUtilities.Communication.Emulator.Device
{
    /// <summary>
    /// デバイスのアドレスの表記(基数)です。
    /// </summary>
    public enum AddressType
    {
        Decimal,
        Octal,
        Hexadecimal,
    }
}
