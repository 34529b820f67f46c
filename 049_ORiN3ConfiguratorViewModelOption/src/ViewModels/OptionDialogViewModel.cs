/*
 * Drives the options dialog by building the proxy and environment tabs over one shared option
 * vault. On confirm, each tab writes its values into that vault, and then the option saver writes
 * the options to file. If any tab reports a change, a restart notice is shown before the dialog
 * closes. Cancel closes without calling any tab's SaveData.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ORiN3.Configurator.ViewModel.Option.Properties;
using Prism.Services.Dialogs;
using IORiN3ConfiguratorMessageBoxService = Design.ORiN3.Configurator.IORiN3ConfiguratorMessageBoxService;

namespace ORiN3.Configurator.ViewModel.Option.ViewModels;

internal partial class OptionDialogViewModel : ObservableObject, IDialogAware
{
    private readonly Design.ORiN3.Configurator.Model.Data.App.AppOption.IAppOptionVault _appOptionVault;
    private readonly Design.ORiN3.Configurator.Model.Persistence.IAppOptionSaver _appOptionSaver;
    private readonly IORiN3ConfiguratorMessageBoxService _messageboxService;

    public event Action<IDialogResult>? RequestClose;

    public string Title => Resources.OptionTitle;

    public ObservableCollection<ITabItemViewModel> TabItems { get; } = new();

    public OptionDialogViewModel(
        Design.ORiN3.Configurator.Model.Data.App.AppOption.IAppOptionVault appOptionVault,
        Design.ORiN3.Configurator.Model.Persistence.IAppOptionSaver appOptionSaver,
        IORiN3ConfiguratorMessageBoxService messageboxService)
    {
        _appOptionVault = appOptionVault;
        _appOptionSaver = appOptionSaver;
        _messageboxService = messageboxService;

        // Tabs are saved in the order they are added here, and both write into the same vault
        // instance.
        TabItems.Add(new ProxyTabItemViewModel(_appOptionVault));
        TabItems.Add(new EnvironmentTabItemViewModel(_appOptionVault, messageboxService));
    }

    [RelayCommand]
    private async Task ConfirmAsync()
    {
        // The |= keeps the flag true once any tab reports a change; for example, tabs reporting
        // false then true give true.
        var isChanged = false;
        foreach (var item in TabItems)
        {
            item.SaveData();
            isChanged |= item.IsChanged;
        }

        // The token source is never cancelled, so the save is not cut short; `using` disposes it
        // after the await.
        using var cts = new CancellationTokenSource();
        // ConfigureAwait(true) resumes on the captured context, so the message box and
        // RequestClose run back on the dialog's context. If the save throws, neither the notice
        // nor the close happens.
        await _appOptionSaver.SaveFileAsync(cts.Token).ConfigureAwait(true);

        if (isChanged)
        {
            _messageboxService.ShowInformation(Resources.RestartRequierdMessage);
        }

        // Closes with a default result, unlike Cancel's explicit ButtonResult.Cancel.
        RequestClose?.Invoke(new DialogResult());
    }

    /// <summary>
    /// The view's OK button calls the confirm command under this name.
    /// </summary>
    public IAsyncRelayCommand OkCommand => ConfirmCommand;

    [RelayCommand]
    private void Cancel()
    {
        // No SaveData runs here, so edits made in the tabs are not written to the vault.
        RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {

    }

    public void OnDialogClosed()
    {

    }

    /// <summary>
    /// The dialog can always be closed, including by the window's own close button.
    /// </summary>
    public bool CanCloseDialog()
    {
        return true;
    }
}
