/*
 * Reads interactive console input: a yes/no confirmation line and a password typed without echo.
 * GetConfirmResult supplies the raw answer that InputHelperEx.IsContinuation checks, and
 * GetPassword lets Ctrl+C cancel the prompt without ending the process.
 */
using System;
using System.Text;

namespace ORiN3.RemoteEngine
{
    internal class InputHelper : IInputHelper
    {
        /// <summary>
        /// Returns an empty string instead of null when input ends, so callers can compare without
        /// null checks.
        /// </summary>
        public string GetConfirmResult()
        {
            Console.Write("Are you sure you want to continue? [y/N] ");
            return Console.ReadLine() ?? string.Empty;
        }

        public (bool isCanceled, string inputResult) GetPassword(string message)
        {
            var cancelFlag = false;
            // Setting e.Cancel keeps Ctrl+C from terminating the process; the loop then sees the
            // flag and returns.
            ConsoleCancelEventHandler cancelHandler = (sender, e) =>
            {
                cancelFlag = true;
                e.Cancel = true;
            };
            Console.CancelKeyPress += cancelHandler;

            var input = new StringBuilder();
            Console.Write(message);
            try
            {
                // Polls KeyAvailable rather than blocking on ReadKey, so a cancel is noticed even
                // while no key is pressed.
                while (true)
                {
                    if (cancelFlag)
                    {
                        return (cancelFlag, string.Empty);
                    }

                    if (Console.KeyAvailable)
                    {
                        // Intercepting the key keeps the password off the screen; control keys
                        // other than Backspace are ignored.
                        var keyInfo = Console.ReadKey(true);
                        if (keyInfo.Key == ConsoleKey.Enter)
                        {
                            break;
                        }
                        else if (!char.IsControl(keyInfo.KeyChar))
                        {
                            input.Append(keyInfo.KeyChar);
                        }
                        else
                        {
                            switch (keyInfo.Key)
                            {
                                case ConsoleKey.Backspace:
                                    // Trims only when at least one character exists, e.g. length 3
                                    // becomes 2, while length 0 stays 0.
                                    if (-1 < input.Length - 1)
                                    {
                                        input.Length--;
                                    }
                                    break;
                            }
                        }
                    }
                }

                return (cancelFlag, input.ToString());
            }
            finally
            {
                // Unhooks the handler on every exit path and moves to a new line, since no typed
                // keys were echoed.
                Console.CancelKeyPress -= cancelHandler;
                Console.WriteLine();
            }
        }
    }
}
