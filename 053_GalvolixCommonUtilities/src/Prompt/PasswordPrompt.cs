/*
 * Reads a password from the console without echoing keys, and returns whether the user cancelled
 * along with the text typed.
 */
using System;
using System.Text;

namespace Galvolix.CommonUtilities.Prompt
{
    internal record PasswordInputResultData(bool Canceled, string Password) : IPasswordInputResultData
    {
    }

    public static class PasswordPrompt
    {
        public static IPasswordInputResultData InputPassword(string? message)
        {
            if (message != null)
                Console.Write(message + ":");
            return InputPassword();
        }

        private static IPasswordInputResultData InputPassword()
        {
            StringBuilder builder = new();
            do
            {
                ConsoleKeyInfo key = Console.ReadKey(true);
                if (key.Key == ConsoleKey.Escape)
                {
                    // Escape ends input at once, with Canceled set and an empty password; no
                    // newline is written in this case.
                    return new PasswordInputResultData(true, string.Empty);
                }
                if (key.Key == ConsoleKey.Enter)
                {
                    break;
                }
                builder.Append(key.KeyChar);
            }
            while (builder.Length <= 32767);
            Console.WriteLine();

            return new PasswordInputResultData(false, builder.ToString());
        }
    }
}
