/*
 * Adds a key binding for Gesture to the element. When the gesture is pressed, keyboard focus is
 * first moved back one step from the focused element, unless that element is a ContentControl,
 * then Command runs with CommandParameter, and focus returns to the element that had it. Moving
 * focus away first makes that element lose focus, so anything that acts on losing focus, such as a
 * binding that updates its source on LostFocus, runs before the command.
 */
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewResource.Behaviors;

/// <summary>
/// フォーカスを外すまで保留する動作を有効する <see cref="Behavior{System.Windows.UIElement}"/> を表します。
/// </summary>
public class FocusDeferralBehavior : Behavior<UIElement>
{
    /// <summary>
    /// <see cref="CommandParameter"/> 依存関係プロパティーの識別子。
    /// </summary>
    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(FocusDeferralBehavior));

    /// <summary>
    /// <see cref="Command"/> 依存関係プロパティーの識別子。
    /// </summary>
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(FocusDeferralBehavior));

    /// <summary>
    /// フォーカスを外すまで保留するジェスチャを取得、または設定します。
    /// </summary>
    public required KeyGesture Gesture { get; set; }

    /// <summary>
    /// 呼び出し可能なコマンドを取得、または設定します。
    /// </summary>
    [Localizability(LocalizationCategory.NeverLocalize)]
    [TypeConverter(typeof(CommandConverter))]
    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    /// <summary>
    /// コマンドに渡すパラメーターを取得、または設定します。
    /// </summary>
    public object CommandParameter
    {
        get { return GetValue(CommandParameterProperty); }
        set { SetValue(CommandParameterProperty, value); }
    }

    /// <inheritdoc />
    protected override void OnAttached()
    {
        base.OnAttached();
        UIElement element = this.AssociatedObject;
        // Behaviors run OnAttached after setting AssociatedObject, so this check guards only
        // against a missing element.
        if (element is not null)
        {
            var relay = new RelayCommand(ExecuteCommand);
            // Gesture is read once here, so a later change to it does not alter the binding
            // already added.
            var keyBinding = new KeyBinding(relay, this.Gesture);
            element.InputBindings.Add(keyBinding);
        }
    }

    private void ExecuteCommand()
    {
        IInputElement focused = Keyboard.FocusedElement;
        // ContentControl elements, such as buttons, keep focus and are not moved.
        if (focused is UIElement uie && focused is not ContentControl)
        {
            // Moving to the previous element triggers the focused element's LostFocus before the
            // command runs.
            uie.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
        }

        // The command runs without consulting its CanExecute.
        Command.Execute(CommandParameter);

        // Focus is returned to the element that had it before the gesture.
        focused.Focus();
    }
}
