/*
 * Builds a device identifier from hardware serial numbers chosen per operating system. That string
 * is then fed as a single "MachineId" component into a second DeviceIdBuilder, whose output is
 * returned.
 */
using DeviceId;

namespace Galvolix.Licract;

public static class MachineIdCreator
{
    public static string Create()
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

        return new DeviceIdBuilder().AddComponent("MachineId", new DeviceId.Components.DeviceIdComponent(data)).ToString();
    }
}
