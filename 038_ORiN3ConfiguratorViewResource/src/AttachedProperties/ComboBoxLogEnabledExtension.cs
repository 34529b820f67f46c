/*
 * Logs a ComboBox's Text change between gaining and losing focus, when the attached LogEnabled
 * value is true. GotFocus copies Text into one static field and LostFocus compares the current
 * Text with it, writing a trace line only when they differ. The field is shared by every enabled
 * ComboBox, so the comparison assumes focus enters and leaves the same box in turn.
 */
using Microsoft.Extensions.Logging;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties;

/// <summary>
/// <see cref="ComboBox"/> における、<see cref="ComboBox.Text"/> 値変更時のログ出力を有効／無効にする添付プロパティエクステンションです。
/// </summary>
public static class ComboBoxLogEnabledExtension
{
    /// <summary>
    /// ログ出力の有効／無効を取得／設定する依存プロパティです。既定値は false です。
    /// </summary>
    public static readonly DependencyProperty LogEnabledProperty =
        DependencyProperty.RegisterAttached(
            "LogEnabled",
            typeof(bool),
            typeof(ComboBoxLogEnabledExtension),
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
        if (d is not ComboBox comboBox)
        {
            return;
        }

        if ((bool)e.NewValue)
        {
            comboBox.GotFocus += CaptureValue;
            // GotFocus and LostFocus are bubbling routed events, so they also fire as focus moves
            // into or out of elements inside the ComboBox's template, such as its editable text
            // box.
            comboBox.LostFocus += LogIfValueChanged;
        }
        else
        {
            comboBox.GotFocus -= CaptureValue;
            comboBox.LostFocus -= LogIfValueChanged;
        }
    }

    /// <summary>
    /// Text captured at the most recent GotFocus of any enabled ComboBox; empty until the first
    /// capture.
    /// </summary>
    private static string _text = string.Empty;

    private static void CaptureValue(object sender, EventArgs e)
    {
        if (sender is not ComboBox comboBox)
        {
            return;
        }

        // ユーザー入力値を記録しておく
        _text = comboBox.Text;
    }

    private static void LogIfValueChanged(object sender, EventArgs e)
    {
        if (sender is not ComboBox comboBox)
        {
            return;
        }

        // Ordinal string equality: captured "A" and Text "A" on leaving logs nothing, while "A"
        // then "B" logs Text=B.
        if (_text == comboBox.Text)
        {
            return;
        }

        IEnumerable<DependencyObject> tree = LogEnabledExtension.GetLogicalTree(comboBox);

        ILogger logger = UserLogger.Get();
        // The line holds the dotted logical-tree position, the Name and the new Text.
        logger.LogTrace($"ComboBox Text changed: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={comboBox.Name}, Text={comboBox.Text}]");
    }
}
