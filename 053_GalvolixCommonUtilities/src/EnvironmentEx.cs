/*
 * Reads environment details: the per-user setting folder, the host name, the runtime and OS
 * versions, and environment variables, with each string value passed through
 * FunctionHelper.SafeGetString.
 */
using Galvolix.CommonUtilities.IO;
using System;
using System.IO;
using System.Reflection;

namespace Galvolix.CommonUtilities
{
    public static class EnvironmentEx
    {
        public static DirectoryInfo GetSettingFolderPath()
        {
            // The base is the current user's ApplicationData folder.
            var folder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly == null)
            {
                throw new ArgumentNullException(nameof(entryAssembly));
            }

            // The folder name is the entry assembly's file name without its extension, e.g.
            // ".../MyTool.dll" gives "MyTool".
            var appName = Path.GetFileNameWithoutExtension(entryAssembly.Location);
            return folder.Combine(appName);
        }

        public static string SafeGetHostName()
        {
            return FunctionHelper.SafeGetString(() => Environment.MachineName);
        }

        public static string SafeGetDotNetVersion()
        {
            // Environment.Version is read when the method group is created, before the helper
            // runs.
            return FunctionHelper.SafeGetString(Environment.Version.ToString);
        }

        public static string SafeGetOSInfo()
        {
            return FunctionHelper.SafeGetString(Environment.OSVersion.ToString);
        }

        public static string SafeGetEnvironmentVariable(string name)
        {
            // The lambda captures name, and GetEnvironmentVariable returns null when the variable
            // is not set.
            return FunctionHelper.SafeGetString(() => Environment.GetEnvironmentVariable(name));
        }

        public static string SafeGetEnvironmentVariable(string name, EnvironmentVariableTarget target)
        {
            return FunctionHelper.SafeGetString(() => Environment.GetEnvironmentVariable(name, target));
        }
    }
}
