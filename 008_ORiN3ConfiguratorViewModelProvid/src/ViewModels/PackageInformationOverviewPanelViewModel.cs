/*
 * Lists the versions of the package picked elsewhere and lets the user install or uninstall the
 * selected one. A package-changed message stores the id and rebuilds the version list from the
 * package configuration handler, selecting the first entry. Each change of selection broadcasts
 * the id and version, which the detail panel consumes. Install and Uninstall pass that pair to the
 * installation agent.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Packages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Services;
using System.Collections.ObjectModel;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;

internal partial class PackageInformationOverviewPanelViewModel : ObservableRecipientBase, IRecipient<DialogClosedMessage>, IRecipient<SelectedPackageChangedMessage>
{
    private readonly IPackageConfigurationHandler _packageHandler;
    private readonly IProviderInstallationAgent _providerInstallationAgent;

    public PackageInformationOverviewPanelViewModel(IMessenger messenger, IPackageConfigurationHandler packageHandler, IProviderInstallationAgent providerInstallationAgent) : base(messenger)
    {
        _packageHandler = packageHandler;
        _providerInstallationAgent = providerInstallationAgent;

        PackageVersions = [];
    }

    [ObservableProperty]
    private string? _packageId;

    [ObservableProperty]
    private bool _isEnabled;

    public ObservableCollection<PackageVersionComboBoxItemViewModel> PackageVersions { get; }

    [ObservableProperty]
    private PackageVersionComboBoxItemViewModel? _selectedPackageVersion;

    partial void OnSelectedPackageVersionChanged(PackageVersionComboBoxItemViewModel? value)
    {
        // Runs only when the selection actually changes; a null selection sends a null version,
        // which makes the detail panel clear its fields.
        Messenger.Send(new SelectedPackageVersionChangedMessage(PackageId, value?.Version));
    }

    public void Receive(DialogClosedMessage message)
    {
        IsActive = false;
    }

    public void Receive(SelectedPackageChangedMessage message)
    {
        PackageId = message.PackageId;
        Update();
    }

    [RelayCommand]
    private void Install()
    {
        // Precondition: PackageId and SelectedPackageVersion are both set, which holds once Update
        // has listed at least one version.
        _providerInstallationAgent.Install(PackageId!, SelectedPackageVersion!.Version);
    }

    [RelayCommand]
    private void Uninstall()
    {
        _providerInstallationAgent.Uninstall(PackageId!, SelectedPackageVersion!.Version);
    }

    private void Update()
    {
        PackageVersions.Clear();
        if (PackageId is not null)
        {
            // Adds one combo box item per package detail, in the order the handler returns them.
            PackageVersions.AddRange(_packageHandler.GetPackageDetails(PackageId).Select(PackageVersionComboBoxItemViewModel.CreateFrom));
        }
        // Selecting the first item, or null for an empty list, fires the selection hook and so
        // refreshes the detail panel.
        SelectedPackageVersion = PackageVersions.FirstOrDefault();
        // Controls are enabled only while at least one version is listed.
        IsEnabled = PackageVersions.Any();
    }
}
