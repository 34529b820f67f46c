/*
 * Registry path templates for the CLSID and AppID keys, filled in with a braced Guid;
 * LocalServer32 sits beneath the CLSID key.
 */
namespace Message.Client.ORiN3.Provider.ForCOM.ComRegistration;

internal static class KeyFormat
{
    public const string CLSID = @"SOFTWARE\Classes\CLSID\{0:B}";
    public const string AppID = @"SOFTWARE\Classes\AppID\{0:B}";
    public static readonly string LocalServer32 = CLSID + @"\LocalServer32";
}
