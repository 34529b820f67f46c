/*
 * Logs a CheckBox's IsChecked change between the moment the box gains focus and the moment it
 * loses it, when the attached LogEnabled value is true. GotFocus stores the current state in one
 * static field, and LostFocus compares against that field and writes a trace line only when the
 * state differs. The field is shared by every CheckBox with logging enabled, so each comparison
 * relies on focus entering and leaving the same box in turn.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Extensions.Logging;

namespace ORiN3.Configurator.ViewResource.AttachedProperties;

/// <summary>
/// <see cref="CheckBox"/> における、<see cref="ToggleButton.IsChecked"/> 値変更時のログ出力を有効／無効にする添付プロパティエクステンションです。
/// </summary>
public static class CheckBoxLogEnabledExtension
{
    /// <summary>
    /// ログ出力の有効／無効を取得／設定する依存プロパティです。既定値は false です。
    /// </summary>
    public static readonly DependencyProperty LogEnabledProperty =
        DependencyProperty.RegisterAttached(
            "LogEnabled",
            typeof(bool),
            typeof(CheckBoxLogEnabledExtension),
            new PropertyMetadata(false, OnLogEnabledChanged));

    /// <summary>
    /// ログ出力の有効／無効を指定します。
    /// </summary>
    /// <param name="obj">指定先のオブジェクト</param>
    /// <returns>有効／無効</returns>
    public static bool GetLogEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(LogEnabledProperty);
    }

    /// <summary>
    /// ログ出力の有効／無効を指定します。
    /// </summary>
    /// <param name="obj">指定先のオブジェクト</param>
    /// <param name="value">有効／無効</param>
    public static void SetLogEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(LogEnabledProperty, value);
    }

    private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not CheckBox checkBox)
        {
            return;
        }

        if ((bool)e.NewValue)
        {
            checkBox.GotFocus += CaptureValue;
            // Both handlers are added or removed together so that a capture always precedes the
            // comparison on the same box.
            checkBox.LostFocus += LogIfValueChanged;
        }
        else
        {
            checkBox.GotFocus -= CaptureValue;
            checkBox.LostFocus -= LogIfValueChanged;
        }
    }

    /// <summary>
    /// Holds the state captured at the most recent GotFocus of any enabled CheckBox; it is not
    /// stored per control.
    /// </summary>
    private static bool _isChecked = false;

    private static void CaptureValue(object sender, EventArgs e)
    {
        if (sender is not CheckBox checkBox)
        {
            return;
        }

        // ユーザー入力値を記録しておく
        _isChecked = checkBox.IsChecked ?? false;
    }

    private static void LogIfValueChanged(object sender, EventArgs e)
    {
        if (sender is not CheckBox checkBox)
        {
            return;
        }

        // A null (indeterminate) IsChecked is captured as false but never equals a bool here, so a
        // box left indeterminate is logged on each focus loss.
        if (_isChecked == checkBox.IsChecked)
        {
            return;
        }

        IEnumerable<DependencyObject> tree = LogEnabledExtension.GetLogicalTree(checkBox);

        ILogger logger = UserLogger.Get();
        // The line holds the dotted logical-tree position, the Name and the new IsChecked value.
        logger.LogTrace($"CheckBox IsChecked changed: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={checkBox.Name}, IsChecked={checkBox.IsChecked}]");
    }
}
