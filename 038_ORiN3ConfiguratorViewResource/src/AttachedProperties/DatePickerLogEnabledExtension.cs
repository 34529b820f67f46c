/*
 * Logs a DatePicker's date change between gaining and losing focus, when the attached LogEnabled
 * value is true. GotFocus copies the picker's Text into one static field and LostFocus compares
 * the current Text with it, writing a trace line only when they differ. The field is shared by
 * every enabled DatePicker, so the comparison assumes focus enters and leaves the same picker in
 * turn.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;

namespace ORiN3.Configurator.ViewResource.AttachedProperties;

/// <summary>
/// <see cref="DatePicker"/> における、<see cref="DatePicker.SelectedDate"/> 値変更時のログ出力を有効／無効にする添付プロパティエクステンションです。
/// </summary>
public static class DatePickerLogEnabledExtension
{
    /// <summary>
    /// ログ出力の有効／無効を取得／設定する依存プロパティです。既定値は false です。
    /// </summary>
    public static readonly DependencyProperty LogEnabledProperty =
        DependencyProperty.RegisterAttached(
            "LogEnabled",
            typeof(bool),
            typeof(DatePickerLogEnabledExtension),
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
        if (d is not DatePicker datePicker)
        {
            return;
        }

        if ((bool)e.NewValue)
        {
            datePicker.GotFocus += CaptureValue;
            // GotFocus and LostFocus are bubbling routed events, so they also fire as focus moves
            // into or out of the picker's inner parts, such as its text box.
            datePicker.LostFocus += LogIfValueChanged;
        }
        else
        {
            datePicker.GotFocus -= CaptureValue;
            datePicker.LostFocus -= LogIfValueChanged;
        }
    }

    /// <summary>
    /// Text captured at the most recent GotFocus of any enabled DatePicker; empty until the first
    /// capture.
    /// </summary>
    private static string _text = string.Empty;

    private static void CaptureValue(object sender, EventArgs e)
    {
        if (sender is not DatePicker datePicker)
        {
            return;
        }

        // ユーザー入力値を記録しておく
        _text = datePicker.Text;
    }

    private static void LogIfValueChanged(object sender, EventArgs e)
    {
        if (sender is not DatePicker datePicker)
        {
            return;
        }

        // The comparison uses the displayed Text, not the SelectedDate value, so a change counts
        // only when the shown string differs.
        if (_text == datePicker.Text)
        {
            return;
        }

        IEnumerable<DependencyObject> tree = LogEnabledExtension.GetLogicalTree(datePicker);

        ILogger logger = UserLogger.Get();
        // The value labelled SelectedDate in the log is the picker's Text as displayed.
        logger.LogTrace($"DatePicker SelectedDate changed: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={datePicker.Name}, SelectedDate={datePicker.Text}]");
    }
}
