/*
 * Limits how many characters can be typed into an editable ComboBox through the attached MaxLength
 * value. Setting it on a ComboBox hooks Loaded, and on each load the TextBox named
 * PART_EditableTextBox in the control's template receives the value. The default is int.MaxValue.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewResource.Behaviors;

/// <summary>
/// ComboBox に対して文字列長の最大値を設定するためのビヘイビアです。
/// </summary>
public class ComboBoxMaxLengthBehavior : Behavior<ComboBox>
{
    /// <summary>
    /// <see cref="MaxLength"/> 添付プロパティの識別子です。
    /// </summary>
    public static readonly DependencyProperty MaxLengthProperty =
        DependencyProperty.RegisterAttached(
            "MaxLength",
            typeof(int),
            typeof(ComboBoxMaxLengthBehavior),
            new PropertyMetadata(int.MaxValue, OnMaxLengthChanged));

    /// <summary>
    /// 依存関係オブジェクトから <see cref="MaxLength"/> を取得します。
    /// </summary>
    /// <param name="obj">値を取得する対象のオブジェクト。</param>
    /// <returns>設定されている最大文字数。</returns>
    public static int GetMaxLength(DependencyObject obj)
    {
        return (int)obj.GetValue(MaxLengthProperty);
    }

    /// <summary>
    /// 依存関係オブジェクトに <see cref="MaxLength"/> を設定します。
    /// </summary>
    /// <param name="obj">値を設定する対象のオブジェクト。</param>
    /// <param name="value">設定する最大文字数。</param>
    public static void SetMaxLength(DependencyObject obj, int value)
    {
        obj.SetValue(MaxLengthProperty, value);
    }

    private static void OnMaxLengthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        if (obj is ComboBox cb)
        {
            // Removing before adding keeps exactly one Loaded handler however many times MaxLength
            // changes.
            cb.Loaded -= OnComboBoxLoaded;
            cb.Loaded += OnComboBoxLoaded;
        }
    }

    /// <summary>
    /// The limit is applied only here, so a MaxLength changed after the ComboBox has loaded takes
    /// effect at its next Loaded event, not at once.
    /// </summary>
    private static void OnComboBoxLoaded(object sender, RoutedEventArgs e)
    {
        ComboBox cb = (ComboBox)sender;
        // A template without that part, as with a non-editable ComboBox, yields no TextBox and
        // nothing is set.
        if (cb.Template.FindName("PART_EditableTextBox", cb) is TextBox tb)
        {
            tb.MaxLength = GetMaxLength(cb);
        }
    }
}
