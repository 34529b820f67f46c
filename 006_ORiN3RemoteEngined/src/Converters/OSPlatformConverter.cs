/*
 * Maps an OS name, compared case-insensitively, to a known OSPlatform value, and otherwise creates
 * a custom OSPlatform from that name.
 */
using System.Runtime.InteropServices;

namespace ORiN3.RemoteEngined.Converters
{
    internal static class OSPlatformConverter
    {
        private static readonly (string Name, OSPlatform OSPlatform)[] _osPlatformMap = new[]
        {
            ("linux", OSPlatform.Linux),
            ("windows", OSPlatform.Windows),
            ("osx", OSPlatform.OSX),
            ("freebsd", OSPlatform.FreeBSD),
        };

        internal static OSPlatform Convert(string os)
        {
            foreach (var (name, platform) in _osPlatformMap)
            {
                if (string.Equals(os, name, StringComparison.OrdinalIgnoreCase))
                    return platform;
            }
            // Unknown names such as android are not rejected but passed through unchanged.
            return OSPlatform.Create(os);
        }
    }
}
