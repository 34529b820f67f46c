// Stand-in for the DeviceId.Linux library (assembly DeviceId.Linux): the Linux-only part of a DeviceIdBuilder.
using System;

namespace DeviceId;

/// <summary>
/// Adds components to the parent builder; its configuration runs only on Linux.
/// </summary>
public class LinuxDeviceIdBuilder
{
    private readonly DeviceIdBuilder _baseBuilder;

    internal LinuxDeviceIdBuilder(DeviceIdBuilder baseBuilder)
    {
        _baseBuilder = baseBuilder;
    }

    /// <summary>
    /// Adds a component to the parent builder under the given name.
    /// </summary>
    public LinuxDeviceIdBuilder AddComponent(string name, IDeviceIdComponent component)
    {
        _baseBuilder.AddComponent(name, component);
        return this;
    }
}

/// <summary>
/// Extension methods for <see cref="DeviceIdBuilder"/>.
/// </summary>
public static class DeviceIdBuilderLinuxExtensions
{
    /// <summary>
    /// Runs the configuration only when the program runs on Linux; elsewhere the builder is left as it is.
    /// </summary>
    public static DeviceIdBuilder OnLinux(this DeviceIdBuilder builder, Action<LinuxDeviceIdBuilder> linuxBuilderConfiguration)
    {
        if (OperatingSystem.IsLinux() && linuxBuilderConfiguration is not null)
        {
            linuxBuilderConfiguration.Invoke(new LinuxDeviceIdBuilder(builder));
        }

        return builder;
    }
}
