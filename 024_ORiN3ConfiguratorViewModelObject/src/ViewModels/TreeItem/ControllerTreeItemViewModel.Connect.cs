/*
 * Connect and Disconnect each run one call on the controller's container, OpenAsync or CloseAsync,
 * inside the busy dialog, which passes its cancellation token to the call and returns a dialog
 * result once the call ends.
 */
using System;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public partial class ControllerTreeItemViewModel
{
    /// <summary>
    /// コントローラーに接続する (Open)。
    /// </summary>
    private void Connect()
    {
        var result = _busyDialogService.Show(async cancellationToken => await Container.OpenAsync(cancellationToken).ConfigureAwait(false), false);
        // Only Abort counts as a failure: the exception is then read from the result's parameters
        // and shown with the message, and any other result shows nothing.
        if (result.Result == ButtonResult.Abort)
        {
            _messageBoxService.ShowError(Resources.Message_FailedToConnectController, result.Parameters.GetData<Exception>());
        }
    }

    /// <summary>
    /// コントローラーから切断する (Close)。
    /// </summary>
    private void Disconnect()
    {
        var result = _busyDialogService.Show(async cancellationToken => await Container.CloseAsync(cancellationToken).ConfigureAwait(false), false);
        if (result.Result == ButtonResult.Abort)
        {
            _messageBoxService.ShowError(Resources.Message_FailedToDisconnectController, result.Parameters.GetData<Exception>());
        }
    }
}
