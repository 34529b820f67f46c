/*
 * Runs an asynchronous action under a modal busy dialog and can report a failed run in an error
 * message box. The public Show wraps the busy dialog call in the dialog interaction handler's
 * notification. It then hands the resulting dialog result to the private Show, which inspects the
 * result and returns it unchanged to the caller.
 */
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Galvolix.CommonUtilities.Windows.Wpf.BusyDialog;
using Prism.Services.Dialogs;
using System.Windows;

namespace ORiN3.Configurator;

/// <summary>
/// ビジーダイアログを表示するサービスクラス
/// </summary>
internal class ORiN3ConfiguratorBusyDialogService : IORiN3ConfiguratorBusyDialogService
{
    /// <summary>
    /// These injected collaborators are set once by the constructor, and the class holds no other
    /// state.
    /// </summary>
    private IBusyDialogService _busyDialogService;
    private IDialogService _dialogService;
    private IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private IDialogInteractionHandler _dialogInteractionHandler;

    public ORiN3ConfiguratorBusyDialogService(IBusyDialogService busyDialogService, IDialogService dialogService, IORiN3ConfiguratorMessageBoxService messageBoxService, IDialogInteractionHandler dialogInteractionHandler)
    {
        _busyDialogService = busyDialogService;
        _dialogService = dialogService;
        _messageBoxService = messageBoxService;
        _dialogInteractionHandler = dialogInteractionHandler;
    }

    /// <summary>
    /// キャプション
    /// </summary>
    private static string Caption => "ORiN3 Configurator";

    /// <inheritdoc/>
    public IDialogResult Show(Func<CancellationToken, Task> asyncAction, bool showErrorMessage = true, Window owner = default)
    {
        // The busy dialog is modal, so the docking area is told before it opens and after it closes.
        var dialogResult = _dialogInteractionHandler.ShowDialogWithNotificationMessage(
            () => _busyDialogService.Show(_dialogService, Caption, asyncAction, owner));
        return Show(dialogResult, showErrorMessage);
    }

    /// <summary>
    /// エラーの場合にメッセージボックスを表示する<see cref="IDialogResult"/>を返す
    /// </summary>
    /// <param name="dialogResult">対象の<see cref="IDialogResult"/>インスタンス</param>
    /// <param name="showErrorMessage">エラーの場合にメッセージボックスを表示するかどうか</param>
    private IDialogResult Show(IDialogResult dialogResult, bool showErrorMessage)
    {
        // A message box appears only when the result is Abort and showErrorMessage is true. The
        // exception is looked up in the dialog parameters under a key equal to the Exception
        // type's full name, "System.Exception". Its full ToString text is shown.
        if (showErrorMessage && dialogResult.Result == ButtonResult.Abort)
        {
            var exception = dialogResult.Parameters.GetValue<Exception>(typeof(Exception).FullName);
            _messageBoxService.ShowError(exception!.ToString());
        }
        return dialogResult;
    }
}
