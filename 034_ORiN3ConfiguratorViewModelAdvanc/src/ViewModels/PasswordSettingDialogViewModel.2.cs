/*
 * Lets the user set a new password. The OK command reads two entries from the view, requires the
 * first to be non-empty and equal to the second, and then changes the password on the remote
 * engine inside a busy dialog. On success the dialog closes with the new password as result data.
 * On abort, an error box shows the exception and the dialog stays open. Message starts as the
 * localized password label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using Prism.Services.Dialogs;
using Properties = ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

public partial class PasswordSettingDialogViewModel : ObservableObject, IDialogAware
{
    [ObservableProperty]
    private string _message;

    private readonly IRemoteEngineGetter _remoteEngineGetter;

    private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
    public PasswordSettingDialogViewModel(IORiN3ConfiguratorMessageBoxService messageBoxService, IORiN3ConfiguratorBusyDialogService busyDialogService, IRemoteEngineGetter remoteEngineGetter)
    {
        this._messageBoxService = messageBoxService;
        this._busyDialogService = busyDialogService;
        this.RequestClose = static _ => { };
        this._message = Properties.Resources.DisplayName_InputPassword;
        this._remoteEngineGetter = remoteEngineGetter;
    }

    public string Title => Properties.Resources.Title_InputPassword;

    /// <inheritdoc/>
    public event Action<IDialogResult>? RequestClose;

    /// <inheritdoc/>
    public bool CanCloseDialog()
    {
        return true;
    }

    /// <inheritdoc/>
    public void OnDialogOpened(IDialogParameters parameters)
    {
    }

    /// <inheritdoc/>
    public void OnDialogClosed()
    {
    }

    [RelayCommand]
    private void Ok(Func<IEnumerable<string>> passwordsGetter)
    {
        // Only indexes 0 and 1 are read, so the getter must yield at least two entries; the first
        // is the password and the second is used only for comparison.
        var passwords = passwordsGetter().ToArray();

        // This check runs before the match check, so two blank fields report an empty password
        // instead of passing as equal.
        if (string.IsNullOrEmpty(passwords[0]))
        {
            this._messageBoxService.ShowError(Properties.Resources.Message_PasswordIsEmpty);
            return;
        }

        // The comparison is ordinal and case-sensitive: "abc" against "abC" shows the mismatch
        // error.
        if (passwords[0] != passwords[1])
        {
            this._messageBoxService.ShowError(Properties.Resources.Message_PasswordNotMatch);
            return;
        }

        var dialogResult = this._busyDialogService.Show(async (cancellationToken) =>
        {
            // The engine is fetched with the busy dialog's cancellation token and disposed when
            // the lambda ends.
            using var remoteEngine = await this._remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false);
            await remoteEngine.ChangePasswordAsync(string.Empty, passwords[0], cancellationToken).ConfigureAwait(false);
        });

        // Only OK closes this dialog; any other busy-dialog result leaves it open.
        if (dialogResult.Result == ButtonResult.OK)
        {
            var resultData = new DialogParameters();
            resultData.AddData(new PasswordSettingDialogResultData(passwords[0]));
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.OK, resultData));
        }

        if (dialogResult.Result == ButtonResult.Abort)
        {
            // On abort, the result parameters carry the exception, which is shown together with
            // the failure message.
            var exception = dialogResult.Parameters.GetData<Exception>();
            this._messageBoxService.ShowError(Properties.Resources.Message_FailedToSetPassword, exception);
        }
    }

    [RelayCommand]
    private void Cancel()
    {
        this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
    }
}
