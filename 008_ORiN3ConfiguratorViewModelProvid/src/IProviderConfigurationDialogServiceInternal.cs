/*
 * Adds package source dialogs to the public dialog service interface, visible only inside this
 * assembly.
 */
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.ViewModel.ProviderConfiguration;
using System.Collections.Generic;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration
{
    internal interface IProviderConfigurationDialogServiceInternal : IProviderConfigurationDialogService
    {
        void ShowPackageSourceListDialog();

        /// <summary>
        /// Receives the source being edited together with the existing sources, and returns an
        /// IPackageSource.
        /// </summary>
        IPackageSource ShowPackageSourceEditDialog(IPackageSource packageSource, IEnumerable<IPackageSource> existingPackageSources);
    }
}
