using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Galvolix.RegexQuery
{
    /// <summary>
    /// Builds a pattern from a search word: the word is taken literally except for the wildcards
    /// '*' (any run of characters) and '?' (one character); several words separated by blanks match
    /// any of them. A blank word gives null.
    /// </summary>
    public class RegexQueryBuilder : IRegexQueryBuilder
    {
        public string? GetQuery(string word)
        {
            if (string.IsNullOrWhiteSpace(word))
            {
                return null;
            }

            var words = word.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
            return string.Join("|", words.Select(ToPattern));
        }

        private static string ToPattern(string word)
        {
            var builder = new StringBuilder();
            foreach (var c in word)
            {
                builder.Append(c switch
                {
                    '*' => ".*",
                    '?' => ".",
                    _ => Regex.Escape(c.ToString()),
                });
            }
            return builder.ToString();
        }

        public void Dispose()
        {
        }
    }
}
