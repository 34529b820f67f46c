using Galvolix.CommonUtilities.Windows.Wpf.BusyDialog.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Prism.Common;
using Prism.Services.Dialogs;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.BusyDialog;

/// <summary>
/// ビジーダイアログ サービスを表すクラス
/// </summary>
public class BusyDialogService : IBusyDialogService
{
    /// <summary>
    /// ビジーダイアログを表示
    /// </summary>
    /// <param name="dialogService"></param>
    /// <param name="caption"></param>
    /// <param name="asyncAction"></param>
    public IDialogResult Show(IDialogService dialogService, string caption, Func<CancellationToken, Task> asyncAction)
    {
        // Uses the standard wait message as the body text.
        return Show(dialogService, caption, Properties.Resources.Wait_Message, asyncAction);
    }

    /// <summary>
    /// ビジーダイアログを表示
    /// </summary>
    /// <param name="dialogService"></param>
    /// <param name="caption"></param>
    /// <param name="text"></param>
    /// <param name="asyncAction"></param>
    public IDialogResult Show(IDialogService dialogService, string caption, string text, Func<CancellationToken, Task> asyncAction)
    {
        // Passes no owner, so the view model falls back to the main window.
        return Show(dialogService, caption, text, asyncAction, null);
    }

    /// <summary>
    /// ビジーダイアログを表示
    /// </summary>
    /// <param name="dialogService"></param>
    /// <param name="caption"></param>
    /// <param name="asyncAction"></param>
    /// <param name="owner"></param>
    public IDialogResult Show(IDialogService dialogService, string caption, Func<CancellationToken, Task> asyncAction, Window? owner = null)
    {
        // Uses the standard wait message as the body text.
        return Show(dialogService, caption, Properties.Resources.Wait_Message, asyncAction, owner);
    }

    /// <summary>
    /// ビジーダイアログを表示
    /// </summary>
    /// <param name="dialogService"></param>
    /// <param name="caption"></param>
    /// <param name="text"></param>
    /// <param name="asyncAction"></param>
    /// <param name="owner"></param>
    /// <exception cref="Exception"></exception>
    public IDialogResult Show(IDialogService dialogService, string caption, string text, Func<CancellationToken, Task> asyncAction, Window? owner = null)
    {
        // Set only by the close callback; stays null if the dialog closes without reporting a
        // result.
        IDialogResult? dialogResult = null;

        // Keys must match those read in BusyWindowViewModel.OnDialogOpened.
        DialogParameters parameters = new()
        {
            { "Action", asyncAction },
            { "Caption", caption },
            { "Text", text },
            { "Owner", owner }
        };

        // ShowDialog is modal, so the callback has run by the time it returns; the window is
        // hosted in SystemMenuHidedWindow.
        dialogService.ShowDialog("BusyWindow", parameters, result =>
        {
            dialogResult = result;
        }, "SystemMenuHidedWindow");

        // A missing result is turned into an exception, never a null return.
        return dialogResult ?? throw new Exception();
    }
}
