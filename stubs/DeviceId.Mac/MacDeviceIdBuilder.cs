// Stand-in for the DeviceId.Mac library (assembly DeviceId.Mac): the Mac-only part of a DeviceIdBuilder.
using System;

namespace DeviceId;

/// <summary>
/// Adds components to the parent builder; its configuration runs only on Mac.
/// </summary>
public class MacDeviceIdBuilder
{
    private readonly DeviceIdBuilder _baseBuilder;

    internal MacDeviceIdBuilder(DeviceIdBuilder baseBuilder)
    {
        _baseBuilder = baseBuilder;
    }

    /// <summary>
    /// Adds a component to the parent builder under the given name.
    /// </summary>
    public MacDeviceIdBuilder AddComponent(string name, IDeviceIdComponent component)
    {
        _baseBuilder.AddComponent(name, component);
        return this;
    }
}

/// <summary>
/// Extension methods for <see cref="DeviceIdBuilder"/>.
/// </summary>
public static class DeviceIdBuilderMacExtensions
{
    /// <summary>
    /// Runs the configuration only when the program runs on Mac; elsewhere the builder is left as it is.
    /// </summary>
    public static DeviceIdBuilder OnMac(this DeviceIdBuilder builder, Action<MacDeviceIdBuilder> macBuilderConfiguration)
    {
        if (OperatingSystem.IsMacOS() && macBuilderConfiguration is not null)
        {
            macBuilderConfiguration.Invoke(new MacDeviceIdBuilder(builder));
        }

        return builder;
    }
}
