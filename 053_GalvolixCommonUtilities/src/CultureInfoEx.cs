/*
 * Returns the current culture's name, read through FunctionHelper.SafeGetString.
 */
using System.Globalization;

namespace Galvolix.CommonUtilities
{
    public static class CultureInfoEx
    {
        public static string SafeGetCurrentCultureName()
        {
            return FunctionHelper.SafeGetString(() =>
            {
                return CultureInfo.CurrentCulture.Name;
            });
        }
    }
}
