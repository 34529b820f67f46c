using System;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;

/// <summary>
/// CheckBox付きMessageBoxを表す<see cref="EventArgs"/>
/// </summary>
public class CheckBoxDialogEventArgs : EventArgs
{
    /// <summary>
    /// ダイアログ表示時のキャプション
    /// </summary>
    public string Caption { get; set; } = string.Empty;

    /// <summary>
    /// ダイアログのメッセージ、説明
    /// </summary>
    public string Text { get; set; } = string.Empty;

    /// <summary>
    /// チェックボックスの既定の ON/OFF
    /// </summary>
    public bool IsDefaultChecked { get; set; } = false;

    /// <summary>
    /// チェックボックスの文言
    /// </summary>
    public string checkBoxText { get; set; } = string.Empty;

    /// <summary>
    /// ダイアログ表示時のアイコン
    /// </summary>
    public MessageBoxImage Icon { get; set; } = MessageBoxImage.Information;

    /// <summary>
    /// ダイアログの結果を通知するためのアクション
    /// </summary>
    public Action<CheckBoxDialogResult>? NotifyResult { get; set; }
}
