/*
 * Message record holding one package id; records compare by value.
 */
namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages
{
    internal record SelectedPackageChangedMessage(string PackageId)
    {
    }
}
