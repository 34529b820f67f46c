/*
 * Splits a command line into an executable part and the remaining argument text, trying a leading
 * double-quoted path before a plain first token.
 */
using System.Text.RegularExpressions;

namespace ORiN3.RemoteEngined.Converters
{
    /// <summary>
    /// コマンドライン文字列を ProcessStartInfo.FileName と ProcessStartInfo.Arguments 用に分割する
    /// </summary>
    internal static class CommandLineParser
    {
        /// <summary>
        /// Quotes stay in the file group, so for "C:\My App\x.exe" -v the file keeps its quotes and
        /// args is -v.
        /// </summary>
        private static readonly Regex _commandPattern1 = new Regex(@"^(?<file>""[^""]+"")\s*(?<args>.*)");
        private static readonly Regex _commandPattern2 = new Regex(@"^(?<file>[^\s]+)\s*(?<args>.*)");

        internal static (string file, string args) ParseCommand(string command)
        {
            var matches = _commandPattern1.Match(command);
            if (!matches.Success)
                matches = _commandPattern2.Match(command);

            if (matches.Success)
            {
                var file = matches.Groups["file"].Value;
                var args = matches.Groups["args"].Value;
                return (file, args);
            }
            else
            {
                // Reached for empty input or input starting with whitespace, since both patterns
                // need a non-space first character.
                return (command, string.Empty);
            }
        }
    }
}
