/*
 * Keeps path casing on Windows and lower-cases it on every other OS.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Galvolix.CommonUtilities
{
    internal static class DataPathUtil
    {
        internal static string ConvertPathsLetterCaseByOS(string path) { return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? path : path.ToLower(); }
        /// <summary>
        /// ToLower uses the current culture, and a null element throws outside Windows.
        /// </summary>
        internal static string[] ConvertPathsLetterCaseByOS(string[] path) { return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? path : path.Select(it => it.ToLower()).ToArray(); }
    }
}
