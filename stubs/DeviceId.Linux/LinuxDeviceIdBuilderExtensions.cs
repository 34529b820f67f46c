// Stand-in for the DeviceId.Linux library (assembly DeviceId.Linux): Linux hardware components.
using DeviceId.CommandExecutors;
using DeviceId.Components;

namespace DeviceId;

/// <summary>
/// Extension methods for <see cref="LinuxDeviceIdBuilder"/>.
/// </summary>
public static class LinuxDeviceIdBuilderExtensions
{
    /// <summary>
    /// Adds the motherboard serial number that the kernel exposes (readable by root only).
    /// </summary>
    public static LinuxDeviceIdBuilder AddMotherboardSerialNumber(this LinuxDeviceIdBuilder builder)
    {
        return builder.AddComponent("MotherboardSerialNumber", new FileContentsDeviceIdComponent("/sys/class/dmi/id/board_serial"));
    }

    /// <summary>
    /// Adds the serial number of the drive that holds the root file system, as udev reports it.
    /// </summary>
    public static LinuxDeviceIdBuilder AddSystemDriveSerialNumber(this LinuxDeviceIdBuilder builder)
    {
        return builder.AddComponent("SystemDriveSerialNumber", new CommandComponent(
            "udevadm info --query=property --name=\"$(findmnt -n -o SOURCE /)\" 2>/dev/null | grep '^ID_SERIAL=' | cut -d= -f2",
            CommandExecutor.Bash));
    }
}
