/*
 * Message record pairing a package id with a version string.
 */
namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages
{
    internal record SelectedPackageVersionChangedMessage(string PackageId, string PackageVersion)
    {
    }
}
