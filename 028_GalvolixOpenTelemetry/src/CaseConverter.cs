/*
 * Turns PascalCase or camelCase into lower snake case, e.g. fooBar becomes foo_bar and HTTPServer
 * becomes http_server.
 */
using System.Text.RegularExpressions;

namespace Galvolix.OpenTelemetry
{
    internal static class CaseConverter
    {
        private static readonly Regex _regex = new Regex("[a-z0-9](?=[A-Z])|[A-Z]+(?=[A-Z][a-z0-9])");

        internal static string ToSnakeCase(string value)
        {
            return _regex.Replace(value, "$0_").ToLower();
        }
    }
}
