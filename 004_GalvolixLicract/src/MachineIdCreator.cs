using DeviceId;

namespace Galvolix.Licract;

public static class MachineIdCreator
{
    public static string Get()
    {
        var data = new DeviceIdBuilder().OnWindows(W =>W
            .AddProcessorId().
            AddMotherboardSerialNumber()
            .AddSystemDriveSerialNumber()
            ).OnLinux(l => l
            .AddMotherboardSerialNumber()
            .AddSystemDriveSerialNumber()
            ).OnMac(mac => mac
            .AddSystemDriveSerialNumber()
            .AddPlatformSerialNumber()
            ).ToString();

        return new DeviceIdBuilder().AddString(data).ToString();
    }
}
