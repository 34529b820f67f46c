/*
 * Holds one package source as a list item: the constructor copies name, URI, access token, search
 * queries and search filters from an IPackageSource. ToPackageSource turns it back into a
 * PackageSource. The access token is kept as stored, with no decryption. Queries and filters are
 * read-only fields, so they survive the round trip even though only name, URI and token are
 * observable.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator.Model.Packages;
using ORiN3.Configurator.Model.Packages;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;

internal partial class PackageSourceListBoxItemViewModel : ObservableObject
{
    [ObservableProperty]
    private string _packageSourceName = string.Empty;

    [ObservableProperty]
    private string _packageSourceUri = string.Empty;

    [ObservableProperty]
    private string _accessToken = string.Empty;

    /// <summary>
    /// Not exposed for binding; kept only so ToPackageSource can return them unchanged.
    /// </summary>
    private readonly string _searchQueries;
    private readonly string _searchFilters;

    public PackageSourceListBoxItemViewModel(IPackageSource packageSource)
    {
        PackageSourceName = packageSource.Name;
        PackageSourceUri = packageSource.Source;
        AccessToken = packageSource.AccessToken;
        _searchQueries = packageSource.SearchQueries;
        _searchFilters = packageSource.SearchFilters;
    }

    public IPackageSource ToPackageSource() => new PackageSource
    {
        Name = PackageSourceName,
        Source = PackageSourceUri,
        AccessToken = AccessToken,
        SearchQueries = _searchQueries,
        SearchFilters = _searchFilters
    };
}
