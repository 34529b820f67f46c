/*
 * Presents one package version in a combo box, reading its version from the wrapped package detail
 * and holding an observable installed flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator.Model.Packages;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels
{
    internal partial class PackageVersionComboBoxItemViewModel : ObservableObject
    {
        public string Version => Model.Version;

        [ObservableProperty]
        private bool _installed;

        private IPackageDetail Model { get; }

        private PackageVersionComboBoxItemViewModel(IPackageDetail model)
        {
            Model = model;
            // Installed is copied once from the model; later changes go through the generated
            // property only.
            Installed = model.Installed;
        }

        internal static PackageVersionComboBoxItemViewModel CreateFrom(IPackageDetail model)
        {
            return new PackageVersionComboBoxItemViewModel(model);
        }
    }
}
