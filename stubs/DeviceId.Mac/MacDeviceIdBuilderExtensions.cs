// Stand-in for the DeviceId.Mac library (assembly DeviceId.Mac): macOS hardware components.
using DeviceId.CommandExecutors;
using DeviceId.Components;

namespace DeviceId;

/// <summary>
/// Extension methods for <see cref="MacDeviceIdBuilder"/>.
/// </summary>
public static class MacDeviceIdBuilderExtensions
{
    /// <summary>
    /// Adds the serial number of the system drive, as system_profiler reports it.
    /// </summary>
    public static MacDeviceIdBuilder AddSystemDriveSerialNumber(this MacDeviceIdBuilder builder)
    {
        return builder.AddComponent("SystemDriveSerialNumber", new CommandComponent(
            "system_profiler SPSerialATADataType SPNVMeDataType | grep 'Serial Number' | head -n 1 | sed -E 's/.*Serial Number: *//'",
            CommandExecutor.Bash));
    }

    /// <summary>
    /// Adds the platform serial number from the I/O registry.
    /// </summary>
    public static MacDeviceIdBuilder AddPlatformSerialNumber(this MacDeviceIdBuilder builder)
    {
        return builder.AddComponent("PlatformSerialNumber", new CommandComponent(
            "ioreg -l | grep IOPlatformSerialNumber | sed -E 's/.*= \"(.*)\"/\\1/'",
            CommandExecutor.Bash));
    }
}
