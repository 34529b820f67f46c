namespace Design.ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// A package feed: its name, address, access token (stored encrypted) and the search queries and tag
    /// filters, each ';'-separated, that pick the provider packages on it.
    /// </summary>
    public interface IPackageSource
    {
        string Name { get; }

        string Source { get; }

        string AccessToken { get; }

        string SearchQueries { get; }

        string SearchFilters { get; }
    }
}
