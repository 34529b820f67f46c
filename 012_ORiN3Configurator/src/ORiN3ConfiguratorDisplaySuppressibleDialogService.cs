/*
 * Shows a dialog with a localized "do not show this message again" checkbox and returns the
 * checkbox dialog result to the caller. Both overloads go through the dialog interaction handler
 * with the same caption, the same unchecked initial state and the same checkbox text. They differ
 * only in the icon, which is Information by default or chosen by the caller.
 */
using Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.ViewModel.Docking;
using System.Windows;

namespace ORiN3.Configurator;

/// <summary>
/// 表示抑制するかどうかを尋ねるダイアログを表示するサービスクラス
/// </summary>
internal class ORiN3ConfiguratorDisplaySuppressibleDialogService : IORiN3ConfiguratorDisplaySuppressibleDialogService
{
    private IDialogInteractionHandler _dialogInteractionHandler;

    public ORiN3ConfiguratorDisplaySuppressibleDialogService(IDialogInteractionHandler dialogInteractionHandler)
    {
        _dialogInteractionHandler = dialogInteractionHandler;
    }

    /// <summary>
    /// キャプション
    /// </summary>
    private static string Caption => "ORiN3 Configurator";

    /// <summary>
    /// チェックボックスの初期状態
    /// </summary>
    private static bool IsDefaultChecked => false;

    /// <summary>
    /// チェックボックスの説明
    /// </summary>
    private static string CheckBoxText => Properties.Resources.Text_DoNotShowThisMessageAgain;

    /// <summary>
    /// 通知アイコン
    /// </summary>
    private static MessageBoxImage Icon => MessageBoxImage.Information;

    /// <inheritdoc/>
    public ICheckBoxDialogResult ShowDisplaySuppressibleDialog(string text)
    {
        // The checkbox starts unchecked through IsDefaultChecked, so each time the dialog appears
        // the user has to tick it to ask for suppression.
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(CheckBoxDialogService.Show, Caption, text, IsDefaultChecked, CheckBoxText, Icon);
    }

    /// <inheritdoc/>
    public ICheckBoxDialogResult ShowDisplaySuppressibleDialog(string text, MessageBoxImage icon)
    {
        // Passes the same arguments as the single-argument overload, except that the caller's icon
        // replaces Information.
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(CheckBoxDialogService.Show, Caption, text, IsDefaultChecked, CheckBoxText, icon);
    }
}
