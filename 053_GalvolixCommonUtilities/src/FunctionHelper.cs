using System;

namespace Galvolix.CommonUtilities
{
    public static class FunctionHelper
    {
        /// <summary>
        /// Runs getter and gives its result; any exception it throws gives string.Empty, so the
        /// Safe* helpers never throw.
        /// </summary>
        public static string SafeGetString(Func<string> getter)
        {
            try
            {
                return getter() ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
