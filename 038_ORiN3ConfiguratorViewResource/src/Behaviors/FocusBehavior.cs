/*
 * Rewrites a TextBox's text when it loses keyboard focus by passing the current Text through
 * FocusOutFunc. If Text has a binding, the result is written by reflection to the DataContext
 * property named by the binding's path; otherwise it is assigned to Text directly. Without a
 * FocusOutFunc nothing happens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewResource.Behaviors;

/// <summary>
/// 指定された操作を実行する <see cref="Behavior{System.Windows.Controls.TextBox}"/> を表します。
/// </summary>
public class FocusBehavior : Behavior<TextBox>
{
    /// <summary>
    /// <see cref="FocusOutFunc"/> 依存関係プロパティーの識別子。
    /// </summary>
    public static readonly DependencyProperty FocusOutFuncProperty =
        DependencyProperty.Register(nameof(FocusOutFunc), typeof(Func<string, string>), typeof(FocusBehavior), new PropertyMetadata());

    /// <summary>
    /// コントロールからフォーカスが外れたときに実行される関数を取得、または設定します。
    /// </summary>
    public Func<string, string> FocusOutFunc
    {
        get { return (Func<string, string>)GetValue(FocusOutFuncProperty); }
        set { SetValue(FocusOutFuncProperty, value); }
    }

    /// <inheritdoc />
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.LostKeyboardFocus += LostKeyboardFocus;
    }

    /// <inheritdoc />
    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.LostKeyboardFocus -= LostKeyboardFocus;
    }

    private void LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        if (FocusOutFunc == null)
        {
            return;
        }

        // FocusOutFuncを実行する
        string result = FocusOutFunc(AssociatedObject.Text);

        // AssociatedObject.Textの設定を更新する（Bindingを参照）
        Binding? binding = BindingOperations.GetBinding(AssociatedObject, TextBox.TextProperty);
        // The path is used as one property name on DataContext, so a dotted or unknown path finds
        // no property and nothing is written.
        if (binding != null)
        {
            // Writing to the object bypasses the binding, so the TextBox shows the result only
            // once the binding learns of the change, for example through a property change
            // notification from that object.
            object? vm = AssociatedObject.DataContext;
            vm
                .GetType()
                .GetProperty(binding.Path.Path)?
                .SetValue(vm, result);
        }
        else
        {
            // Without a binding the result replaces Text directly.
            AssociatedObject.Text = result;
        }
    }
}
