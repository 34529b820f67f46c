/*
 * A XAML trigger action that shows the check-box dialog when it receives CheckBoxDialogEventArgs
 * and hands the outcome back through the args' NotifyResult callback. ShowDialog picks an owner
 * window, builds CheckBoxWindowViewModel from the args, shows CheckBoxWindow modally and packs the
 * button result together with the final check-box state.
 */
using Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog.Views;
using Microsoft.Xaml.Behaviors;
using System.Linq;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;

/// <summary>
/// CheckBoxDialogを表示するAction
/// </summary>
public class CheckBoxDialogAction : TriggerAction<DependencyObject>
{
    protected override void Invoke(object parameter)
    {
        // CheckBoxDialogEventArgsでなければ何もしない
        if (parameter is not CheckBoxDialogEventArgs e)
        {
            // Any other parameter type is ignored, and no result is reported.
            return;
        }

        // ダイアログを表示する
        var result = ShowDialog(e.Caption, e.Text, e.IsDefaultChecked, e.checkBoxText, e.Icon);

        // 結果を通知する
        e.NotifyResult?.Invoke(result);
    }

    private CheckBoxDialogResult ShowDialog(string caption, string text, bool isDefaultChecked, string checkBoxText, MessageBoxImage icon)
    {
        // アクティブなウィンドウを自動判定する
        var owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

        // When no window is active, the owner is the window that hosts the element this action is
        // attached to.
        if (owner == null)
        {
            // 判定できない場合はデフォルトのアクティブなウィンドウ
            owner = Window.GetWindow(AssociatedObject);
        }

        var viewModel = new CheckBoxWindowViewModel(caption, text, isDefaultChecked, checkBoxText, icon);

        // ViewModelを設定
        var window = new CheckBoxWindow
        {
            Owner = owner,
            DataContext = viewModel
        };

        // ダイアログを表示
        var dialogResult = window.ShowDialog() == true;

        // Read after the modal dialog has returned, so it holds the state the user left, even when
        // the dialog was cancelled.
        var isChecked = viewModel.IsChecked.Value;

        return new CheckBoxDialogResult(dialogResult, isChecked);
    }
}
