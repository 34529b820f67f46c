/*
 * Adds a trace-level log of Button clicks, switched per button by the attached LogEnabled value:
 * true subscribes the static Log handler to Click and false removes it. Each logged line carries
 * the button's Name and a position path built from the sequence that
 * LogEnabledExtension.GetLogicalTree returns, and the logger is fetched from UserLogger.Get on
 * every click.
 */
using Microsoft.Extensions.Logging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ORiN3.Configurator.ViewResource.AttachedProperties;

/// <summary>
/// <see cref="Button"/> における、<see cref="ButtonBase.Click"/> イベント発生時のログ出力を有効／無効にする添付プロパティエクステンションです。
/// </summary>
public class ButtonLogEnabledExtension
{
    /// <summary>
    /// ログ出力の有効／無効を取得／設定する依存プロパティです。既定値は false です。
    /// </summary>
    public static readonly DependencyProperty LogEnabledProperty =
        DependencyProperty.RegisterAttached(
            "LogEnabled",
            typeof(bool),
            typeof(ButtonLogEnabledExtension),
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
        // Targets that are not a Button are ignored, so setting LogEnabled on any other element
        // has no effect.
        if (d is not Button button)
        {
            return;
        }

        if ((bool)e.NewValue)
        {
            // The change callback runs only when the value actually changes, so each false-to-true
            // switch adds the handler once and setting true again adds nothing.
            button.Click += Log;
        }
        else
        {
            button.Click -= Log;
        }
    }

    private static void Log(object sender, EventArgs e)
    {
        if (sender is not Button button)
        {
            return;
        }

        IEnumerable<DependencyObject> tree = LogEnabledExtension.GetLogicalTree(button);

        ILogger logger = UserLogger.Get();
        // Each tree element's ToString is wrapped in brackets and joined with dots, so two
        // elements a and b give Position=[a].[b].
        logger.LogTrace($"Button clicked: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={button.Name}]");
    }
}
