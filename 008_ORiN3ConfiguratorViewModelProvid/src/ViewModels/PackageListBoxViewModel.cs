/*
 * Keeps the filtered package list, its selection and a loading/notification text in step with
 * package-collection messages from the messenger. An updating message clears the list state and
 * blocks filtering. The updated message then rebuilds the source list from the configuration
 * handler, applies the current search text and shows any non-fatal error recorded during the
 * update. Installed-package failures or timeouts end loading, set IsActive to false and cancel the
 * handler. Published-package failures are only recorded and shown after the update. Each selection
 * change is sent on as a message carrying the package id.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.Model.Packages.Messages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;

internal partial class PackageListBoxViewModel : ObservableRecipientBase,
        IRecipient<DialogClosedMessage>,
        IRecipient<PackageCollectionUpdatingMessage>,
        IRecipient<PackageCollectionUpdatedMessage>,
        IRecipient<InstalledPackageCollectionFailedMessage>,
        IRecipient<InstalledPackageCollectionTimeoutMessage>,
        IRecipient<PublishedPackageCollectionFailedMessage>,
        IRecipient<PublishedPackageCollectionTimeoutMessage>,
        IRecipient<SearchTextChangedMessage>
{
    private readonly IPackageConfigurationHandler _packageConfigurationHandler;
    private readonly IDispatcherWrapper _dispatcherWrapper;

    /// <summary>
    /// Holds a deferred Select over the handler's packages, so CreateFrom runs again each time
    /// ApplyFilter enumerates it and yields new item instances.
    /// </summary>
    private IEnumerable<PackageListBoxItemViewModel> _packagesSource;
    /// <summary>
    /// False between an updating and an updated message, so search text received then is only
    /// stored and applied once the new list arrives.
    /// </summary>
    private bool _canApplyFilter;
    private string _filterText;
    /// <summary>
    /// A non-fatal error kept until the updated message, when it is sent as an
    /// AdditionalNotificationRequestedShowMessage.
    /// </summary>
    private string _additionalNotification;
    private string _additionalNotificationDetail;

    public PackageListBoxViewModel(
        IMessenger messenger,
        IPackageConfigurationHandler packageConfigurationHandler,
        IDispatcherWrapper dispatcherWrapper) : base(messenger)
    {
        _packageConfigurationHandler = packageConfigurationHandler;
        _dispatcherWrapper = dispatcherWrapper;
        _packagesSource = [];
        _filterText = string.Empty;
        _additionalNotification = string.Empty;
        _additionalNotificationDetail = string.Empty;

        _packages = [];
        _isLoading = true;
        _notification = Resources.LabelMessage_Loading;
    }

    public void Receive(DialogClosedMessage message)
    {
        IsActive = false;
    }

    public void Receive(PackageCollectionUpdatingMessage message)
    {
        _canApplyFilter = false;
        // Clears errors left from an earlier update so only those of the current one are shown.
        _additionalNotification = string.Empty;
        _additionalNotificationDetail = string.Empty;

        IsLoading = true;
        Notification = Resources.LabelMessage_Loading;
        // If an item was selected, this sends a SelectedPackageChangedMessage with a null id.
        SelectedPackage = null;
    }

    public void Receive(PackageCollectionUpdatedMessage message)
    {
        _packagesSource = _packageConfigurationHandler.GetPackages().Select(PackageListBoxItemViewModel.CreateFrom);
        _canApplyFilter = true;
        ApplyFilter();

        if (!string.IsNullOrEmpty(_additionalNotification))
        {
            Messenger.Send(new AdditionalNotificationRequestedShowMessage(_additionalNotification, _additionalNotificationDetail));
        }
        IsLoading = false;
    }

    public void Receive(InstalledPackageCollectionFailedMessage message)
    {
        SetCriticalError(Resources.LabelMessage_AccessRemoteEngineFailed);
    }

    public void Receive(InstalledPackageCollectionTimeoutMessage message)
    {
        SetCriticalError(Resources.LabelMessage_AccessRemoteEngineTimedout);
    }

    public void Receive(PublishedPackageCollectionFailedMessage message)
    {
        // The detail text is the exception's type and message, e.g. "System.TimeoutException:
        // Timed out".
        SetContinuableError(Resources.LabelMessage_GetPackagesFailed, Format(message.Exception));
    }

    public void Receive(PublishedPackageCollectionTimeoutMessage message)
    {
        SetContinuableError(Resources.LabelMessage_GetPackagesTimedout, string.Empty);
    }

    public void Receive(SearchTextChangedMessage message)
    {
        _filterText = message.SearchText;
        ApplyFilter();
    }

    /// <summary>
    /// Used for installed-package errors: unlike SetContinuableError it ends loading at once,
    /// replaces the notification and cancels the handler.
    /// </summary>
    private void SetCriticalError(string message)
    {
        IsLoading = false;
        IsActive = false;
        Notification = message;
        _packageConfigurationHandler.Cancel();
    }

    private void SetContinuableError(string message, string detailMessage = "")
    {
        _additionalNotification = message;
        _additionalNotificationDetail = detailMessage;
    }

    private void ApplyFilter()
    {
        if (_canApplyFilter == false)
        {
            return;
        }

        // The id is captured before Packages is replaced, because the rebuilt items are new
        // instances and the selection can only be matched by id.
        var currentPackageId = SelectedPackage?.PackageId;
        _dispatcherWrapper.Invoke(() =>
        {
            Packages = _packagesSource.Where(x => x.IsMatched(_filterText)).ToList();
            // With "A" selected: if "A" passes the filter it is selected again, otherwise the
            // first remaining item is; an empty result selects null.
            SelectedPackage = Packages.SingleOrDefault(x => x.PackageId == currentPackageId) ?? Packages.FirstOrDefault();
            IsLoading = false;
            // An empty notification means the list has items; otherwise it shows the no-packages
            // text.
            Notification = Packages.Any() ? string.Empty : Resources.LabelMessage_NoPackages;
        });
    }

    private static string Format(Exception exception)
    {
        return $"{exception.GetType()}: {exception.Message}";
    }

    [ObservableProperty]
    private IEnumerable<PackageListBoxItemViewModel> _packages;

    [ObservableProperty]
    private PackageListBoxItemViewModel? _selectedPackage;

    partial void OnSelectedPackageChanged(PackageListBoxItemViewModel? oldValue, PackageListBoxItemViewModel? newValue)
    {
        // Skips null-to-null and equal-item changes so only a real change in selection is sent.
        if (newValue == null && oldValue == null)
        {
            return;
        }
        if (newValue != null && newValue.Equals(oldValue))
        {
            return;
        }

        // SelectedPackageChanged メッセージを送信する
        Messenger.Send(new SelectedPackageChangedMessage(newValue?.PackageId));
    }

    [ObservableProperty]
    private bool _isLoading;

    [ObservableProperty]
    private string _notification;
}
