/*
 * Reports the running application's version and file location, resolving the entry assembly or,
 * when there is none, the executing one. Each value is read through FunctionHelper.SafeGetString.
 */
using System;
using System.Reflection;

namespace Galvolix.CommonUtilities
{
    public static class AssemblyEx
    {
        public static string SafeGetVersion()
        {
            var assembly = SafeGetAssembly();
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            // GetName().Version is evaluated here, before the helper runs, because a method group
            // binds its target immediately; SafeGetLocation instead reads Location inside the
            // delegate.
            return FunctionHelper.SafeGetString(assembly.GetName().Version.ToString);
        }

        public static string SafeGetLocation()
        {
            var assembly = SafeGetAssembly();
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            return FunctionHelper.SafeGetString(() =>
            {
                return assembly.Location;
            });
        }

        private static Assembly SafeGetAssembly()
        {
            // The entry assembly can be null, for example in a host that did not start from a
            // managed entry point.
            return Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        }
    }
}
