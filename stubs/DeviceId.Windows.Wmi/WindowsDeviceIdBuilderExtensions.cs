// Stand-in for the DeviceId.Windows.Wmi library (assembly DeviceId.Windows.Wmi): Windows hardware components read through WMI.
using System;
using System.Collections.Generic;
using System.Management;

namespace DeviceId;

/// <summary>
/// Extension methods for <see cref="WindowsDeviceIdBuilder"/>.
/// </summary>
public static class WindowsDeviceIdBuilderExtensions
{
    /// <summary>
    /// Adds the processor ID.
    /// </summary>
    public static WindowsDeviceIdBuilder AddProcessorId(this WindowsDeviceIdBuilder builder)
    {
        return builder.AddComponent("ProcessorId", new WmiDeviceIdComponent("SELECT ProcessorId FROM Win32_Processor", "ProcessorId"));
    }

    /// <summary>
    /// Adds the motherboard serial number.
    /// </summary>
    public static WindowsDeviceIdBuilder AddMotherboardSerialNumber(this WindowsDeviceIdBuilder builder)
    {
        return builder.AddComponent("MotherboardSerialNumber", new WmiDeviceIdComponent("SELECT SerialNumber FROM Win32_BaseBoard", "SerialNumber"));
    }

    /// <summary>
    /// Adds the serial number of the drive that holds the system directory.
    /// </summary>
    public static WindowsDeviceIdBuilder AddSystemDriveSerialNumber(this WindowsDeviceIdBuilder builder)
    {
        return builder.AddComponent("SystemDriveSerialNumber", new DeviceId.Components.DeviceIdComponent(GetSystemDriveSerialNumber));
    }

    /// <summary>
    /// Follows the system drive letter to its partition and disk, and returns the disk's serial number.
    /// </summary>
    private static string? GetSystemDriveSerialNumber()
    {
        var systemLogicalDiskDeviceId = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 2);
        var queryString = $"SELECT * FROM Win32_LogicalDisk where DeviceId = '{systemLogicalDiskDeviceId}'";
        using var searcher = new ManagementObjectSearcher(queryString);
        foreach (ManagementObject disk in searcher.Get())
        {
            foreach (ManagementObject partition in disk.GetRelated("Win32_DiskPartition"))
            {
                foreach (ManagementObject drive in partition.GetRelated("Win32_DiskDrive"))
                {
                    if (drive["SerialNumber"] is string serialNumber)
                    {
                        return serialNumber.Trim();
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Reads one property of every object a WMI query returns, joined by commas.
    /// </summary>
    private sealed class WmiDeviceIdComponent : IDeviceIdComponent
    {
        private readonly string _query;
        private readonly string _propertyName;

        public WmiDeviceIdComponent(string query, string propertyName)
        {
            _query = query;
            _propertyName = propertyName;
        }

        public string? GetValue()
        {
            var values = new List<string>();
            try
            {
                using var searcher = new ManagementObjectSearcher(_query);
                foreach (var managementObject in searcher.Get())
                {
                    try
                    {
                        if (managementObject[_propertyName] is object value)
                        {
                            values.Add(value.ToString()!);
                        }
                    }
                    finally
                    {
                        managementObject.Dispose();
                    }
                }
            }
            catch
            {
            }

            values.Sort();
            return values.Count > 0 ? string.Join(",", values) : null;
        }
    }
}
