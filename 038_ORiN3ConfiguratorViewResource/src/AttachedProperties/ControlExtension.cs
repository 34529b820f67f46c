/*
 * Provides an attached bool Focus that calls Control.Focus when its value turns true on a Control
 * and does nothing when it turns false. Because the change callback runs only when the value
 * changes, focusing again needs the value to go back to false and then to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties;

/// <summary>
/// コントロールにおける拡張動作を添付プロパティとして提供するエクステンションです。
/// </summary>
public static class ControlExtension
{
    /// <summary>
    /// 指定したコントロールにフォーカスを設定するかどうかを制御する添付プロパティです。
    /// </summary>
    public static readonly DependencyProperty FocusProperty =
        DependencyProperty.RegisterAttached(
            "Focus",
            typeof(bool),
            typeof(Control),
            new PropertyMetadata(false, OnFocusChanged));

    /// <summary>
    /// 添付ブールプロパティ FocusProperty に対応する値を取得します。
    /// </summary>
    /// <param name="obj">ブールプロパティの値を取得する対象のオブジェクト。</param>
    /// <returns>ブールプロパティの値。</returns>
    public static bool GetFocus(DependencyObject obj)
    {
        return (bool)obj.GetValue(FocusProperty);
    }

    /// <summary>
    /// 添付ブールプロパティ FocusProperty に対応する値を設定します。
    /// </summary>
    /// <param name="obj">ブールプロパティの値を設定する対象のオブジェクト。</param>
    /// <param name="value">設定するブールプロパティの値。</param>
    public static void SetFocus(DependencyObject obj, bool value)
    {
        obj.SetValue(FocusProperty, value);
    }

    private static void OnFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Elements that are not a Control, and changes to false, are ignored.
        if (d is Control control && (bool)e.NewValue)
        {
            // The bool that Focus returns is ignored, so a control that cannot take focus at this
            // moment, for example one that is not focusable or not visible, stays unfocused and
            // nothing retries.
            control.Focus();
        }
    }
}
