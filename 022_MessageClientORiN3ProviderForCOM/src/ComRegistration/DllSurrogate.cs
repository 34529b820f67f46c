using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;

namespace Message.Client.ORiN3.Provider.ForCOM.ComRegistration;

/// <summary>
/// Registers a COM class to run in the system's DLL surrogate (dllhost.exe), so out-of-process clients can create it:
/// the class gets an AppID whose DllSurrogate value is empty (the default surrogate), and the type library beside the
/// assembly is registered so its interfaces can be marshalled.
/// </summary>
internal static class DllSurrogate
{
    public static void Register(Guid clsid, string tlbPath)
    {
        using (var clsidKey = Registry.LocalMachine.CreateSubKey(string.Format(KeyFormat.CLSID, clsid)))
        {
            clsidKey.SetValue("AppID", clsid.ToString("B"));
        }

        using (var appIdKey = Registry.LocalMachine.CreateSubKey(string.Format(KeyFormat.AppID, clsid)))
        {
            appIdKey.SetValue("DllSurrogate", string.Empty);
        }

        _ = LoadTypeLibEx(tlbPath, RegKind.Register);
    }

    public static void Unregister(Guid clsid, string tlbPath)
    {
        Registry.LocalMachine.DeleteSubKeyTree(string.Format(KeyFormat.AppID, clsid), false);

        using (var clsidKey = Registry.LocalMachine.OpenSubKey(string.Format(KeyFormat.CLSID, clsid), true))
        {
            clsidKey?.DeleteValue("AppID", false);
        }

        var typeLib = LoadTypeLibEx(tlbPath, RegKind.None);
        typeLib.GetLibAttr(out var attributePointer);
        try
        {
            var attribute = Marshal.PtrToStructure<TYPELIBATTR>(attributePointer);
            UnRegisterTypeLib(ref attribute.guid, attribute.wMajorVerNum, attribute.wMinorVerNum, attribute.lcid, attribute.syskind);
        }
        finally
        {
            typeLib.ReleaseTLibAttr(attributePointer);
        }
    }

    private enum RegKind
    {
        Default = 0,
        Register = 1,
        None = 2,
    }

    [DllImport("oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
    private static extern ITypeLib LoadTypeLibEx(string szFile, RegKind regKind);

    [DllImport("oleaut32.dll", PreserveSig = false)]
    private static extern void UnRegisterTypeLib(ref Guid libId, short wVerMajor, short wVerMinor, int lcid, SYSKIND syskind);
}
