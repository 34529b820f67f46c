using Galvolix.CommonUtilities.Windows.Wpf.BusyDialog.Views;
using Galvolix.CommonUtilities.Windows.Wpf.Control;
using Prism.Ioc;
using Prism.Services.Dialogs;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.BusyDialog;

/// <summary>
/// Runs a job while a modal busy dialog with a cancel button is shown.
/// </summary>
public interface IBusyDialogService
{
    /// <summary>
    /// Registers the busy dialog ("BusyWindow") and its host window ("SystemMenuHidedWindow").
    /// </summary>
    static void Register(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterDialog<BusyWindow>(nameof(BusyWindow));
        containerRegistry.RegisterDialogWindow<SystemMenuHidedWindow>(nameof(SystemMenuHidedWindow));
    }

    IDialogResult Show(IDialogService dialogService, string caption, Func<CancellationToken, Task> asyncAction);

    IDialogResult Show(IDialogService dialogService, string caption, string text, Func<CancellationToken, Task> asyncAction);

    IDialogResult Show(IDialogService dialogService, string caption, Func<CancellationToken, Task> asyncAction, Window? owner = null);

    IDialogResult Show(IDialogService dialogService, string caption, string text, Func<CancellationToken, Task> asyncAction, Window? owner = null);
}
