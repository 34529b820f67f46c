/*
 * Holds one package feed entry: its name, source, access token, and semicolon-separated search
 * queries and filters. The copy constructor takes these values from any other implementation of
 * the interface, so that a plain instance of this type can be serialized.
 */
using System.Text.Json.Serialization;
using Design.ORiN3.Configurator.Model.Packages;

namespace ORiN3.Configurator.Model.Packages
{
    public class PackageSource : IPackageSource
    {
        public PackageSource()
        {
        }

        /// <summary>
        /// Copies all five values, including the query and filter strings, which can only be set
        /// during initialization.
        /// </summary>
        internal PackageSource(IPackageSource packageSource)
        {
            Name = packageSource.Name;
            Source = packageSource.Source;
            AccessToken = packageSource.AccessToken;
            SearchQueries = packageSource.SearchQueries;
            SearchFilters = packageSource.SearchFilters;
        }

        public string Name { get; set; } = string.Empty;

        public string Source { get; set; } = string.Empty;

        public string AccessToken { get; set; } = string.Empty;

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string SearchQueries { get; init; } = string.Empty;

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string SearchFilters { get; init; } = string.Empty;
    }
}
