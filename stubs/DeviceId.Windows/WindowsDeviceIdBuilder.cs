// Stand-in for the DeviceId.Windows library (assembly DeviceId.Windows): the Windows-only part of a DeviceIdBuilder.
using System;

namespace DeviceId;

/// <summary>
/// Adds components to the parent builder; its configuration runs only on Windows.
/// </summary>
public class WindowsDeviceIdBuilder
{
    private readonly DeviceIdBuilder _baseBuilder;

    internal WindowsDeviceIdBuilder(DeviceIdBuilder baseBuilder)
    {
        _baseBuilder = baseBuilder;
    }

    /// <summary>
    /// Adds a component to the parent builder under the given name.
    /// </summary>
    public WindowsDeviceIdBuilder AddComponent(string name, IDeviceIdComponent component)
    {
        _baseBuilder.AddComponent(name, component);
        return this;
    }
}

/// <summary>
/// Extension methods for <see cref="DeviceIdBuilder"/>.
/// </summary>
public static class DeviceIdBuilderWindowsExtensions
{
    /// <summary>
    /// Runs the configuration only when the program runs on Windows; elsewhere the builder is left as it is.
    /// </summary>
    public static DeviceIdBuilder OnWindows(this DeviceIdBuilder builder, Action<WindowsDeviceIdBuilder> windowsBuilderConfiguration)
    {
        if (OperatingSystem.IsWindows() && windowsBuilderConfiguration is not null)
        {
            windowsBuilderConfiguration.Invoke(new WindowsDeviceIdBuilder(builder));
        }

        return builder;
    }
}
