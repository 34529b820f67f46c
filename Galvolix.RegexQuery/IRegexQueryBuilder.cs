using System;

namespace Galvolix.RegexQuery
{
    /// <summary>
    /// Turns a search word as a user types it into a regular expression.
    /// </summary>
    public interface IRegexQueryBuilder : IDisposable
    {
        /// <summary>
        /// Returns the pattern for the word, or null when the word gives nothing to search for.
        /// </summary>
        string? GetQuery(string word);
    }
}
