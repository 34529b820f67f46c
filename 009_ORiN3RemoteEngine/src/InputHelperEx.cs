/*
 * Asks for confirmation before a command continues, unless the caller chose to skip the prompt.
 */
using System;
using System.CommandLine;

namespace ORiN3.RemoteEngine
{
    internal static class InputHelperEx
    {
        public static bool IsContinuation(this IInputHelper helper, IConsole console, bool isIgnoreConfirm = false)
        {
            if (!isIgnoreConfirm)
            {
                var confirmResult = helper.GetConfirmResult();
                // Only "y" in either case continues; an empty answer, "yes" or anything else
                // prints a cancel notice and returns false.
                if (string.IsNullOrEmpty(confirmResult)
                    || !confirmResult.Equals("y", StringComparison.OrdinalIgnoreCase))
                {
                    console.WriteLine("The command execution was canceled.");
                    return false;
                }
            }
            return true;
        }
    }
}
