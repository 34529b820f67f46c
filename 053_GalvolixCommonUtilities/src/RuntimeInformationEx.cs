using System.Runtime.InteropServices;

namespace Galvolix.CommonUtilities
{
    public static class RuntimeInformationEx
    {
        /// <summary>
        /// Gives the OS description, such as "Ubuntu 24.04 LTS" or "Microsoft Windows 10.0.19045",
        /// or string.Empty when it cannot be read.
        /// </summary>
        public static string SafeGetOSDescription()
        {
            return FunctionHelper.SafeGetString(() => RuntimeInformation.OSDescription);
        }
    }
}
