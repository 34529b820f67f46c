/*
 * Shows the author, description and tags of one package version picked elsewhere. A version-change
 * message either clears the text fields, or looks the version up through the package configuration
 * handler, fills the fields and sets visibility by whether the lookup succeeded. A dialog-closed
 * message turns the recipient inactive.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Packages;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;

internal partial class PackageInformationDetailPanelViewModel : ObservableRecipientBase, IRecipient<DialogClosedMessage>, IRecipient<SelectedPackageVersionChangedMessage>
{
    private readonly IPackageConfigurationHandler _packageConfigurationHandler;

    public PackageInformationDetailPanelViewModel(IMessenger messenger, IPackageConfigurationHandler packageConfigurationHandler) :
        base(messenger)
    {
        _packageConfigurationHandler = packageConfigurationHandler;

        // Starts hidden, so nothing shows until a version message arrives; the strings start empty
        // rather than null.
        _visibility = Visibility.Hidden;
        _description = string.Empty;
        _author = string.Empty;
        _tags = string.Empty;
    }

    [ObservableProperty]
    private Visibility _visibility;

    [ObservableProperty]
    private string _description;

    [ObservableProperty]
    private string _author;

    [ObservableProperty]
    private string _tags;

    public void Receive(DialogClosedMessage message)
    {
        IsActive = false;
    }

    public void Receive(SelectedPackageVersionChangedMessage message)
    {
        // A missing id or version only empties the text fields; Visibility keeps whatever value it
        // had.
        if (message.PackageId == null || message.PackageVersion == null)
        {
            Clear();
            return;
        }
        DisplayDetail(message.PackageId, message.PackageVersion);
    }

    private void Clear()
    {
        Author = string.Empty;
        Description = string.Empty;
        Tags = string.Empty;
    }

    private void DisplayDetail(string packageId, string packageVersion)
    {
        // SingleOrDefault yields null when no detail has this exact version string, and throws if
        // more than one does.
        var detail = _packageConfigurationHandler.GetPackageDetails(packageId).SingleOrDefault(x => x.Version.Equals(packageVersion));
        if (detail is null)
        {
            Visibility = Visibility.Collapsed;
            return;
        }

        Visibility = Visibility.Visible;
        Author = detail.Author;
        Description = detail.Description;
        // Tags are joined with single spaces, e.g. robot and camera become "robot camera".
        Tags = string.Join(' ', detail.Tags);
    }
}
