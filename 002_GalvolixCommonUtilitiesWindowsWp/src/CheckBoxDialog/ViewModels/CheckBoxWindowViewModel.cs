/*
 * Holds the bindable state of the check-box dialog: button labels from resources, caption, text,
 * check-box label, icon image and check-box value. The constructor fills these from the caller's
 * arguments and turns the MessageBoxImage into a bitmap. IsChecked is the one value that
 * CheckBoxDialogAction reads back after the dialog closes.
 */
using Reactive.Bindings;
using Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;
using System.Windows.Media.Imaging;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog.ViewModels;

/// <summary>
/// CheckBoxWindowのViewModel
/// </summary>
public class CheckBoxWindowViewModel
{
    /// <summary>
    /// OKボタンに表示するテキスト
    /// </summary>
    public ReactiveProperty<string> OkButtonText { get; } = new(Properties.Resources.OK, mode: ReactivePropertyMode.Default);

    /// <summary>
    /// キャンセルボタンに表示するテキスト
    /// </summary>
    public ReactiveProperty<string> CancelButtonText { get; } = new(Properties.Resources.Cancel, mode: ReactivePropertyMode.Default);

    /// <summary>
    /// タイトルテキスト
    /// </summary>
    public ReactiveProperty<string> Caption { get; } = new();

    /// <summary>
    /// メッセージテキスト
    /// </summary>
    public ReactiveProperty<string> Text { get; } = new();

    /// <summary>
    /// メッセージ確認チェックボックスのテキスト
    /// </summary>
    public ReactiveProperty<string> CheckBoxText { get; } = new();

    /// <summary>
    /// メッセージアイコン
    /// </summary>
    public ReactiveProperty<BitmapSource> Icon { get; } = new();

    /// <summary>
    /// チェックボックスの値
    /// </summary>
    public ReactiveProperty<bool> IsChecked { get; } = new();

    public CheckBoxWindowViewModel(string caption, string text, bool isDefaultChecked, string checkBoxText, MessageBoxImage icon)
    {
        Caption.Value = caption;
        Text.Value = text;
        // This is only the starting state; the binding then updates IsChecked as the user toggles
        // the box.
        IsChecked.Value = isDefaultChecked;
        CheckBoxText.Value = checkBoxText;
        // Any value the converter does not match, including None, is shown as the information
        // icon.
        Icon.Value = MessageBoxImageConverter.GetBitmapSource(icon);
    }
}
