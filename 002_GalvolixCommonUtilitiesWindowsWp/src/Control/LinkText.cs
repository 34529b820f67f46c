/*
 * A TextBlock that shows a hand cursor and runs its bound Command with CommandParameter when the
 * left mouse button is pressed on it, so plain text can act as a clickable link.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public class LinkText : TextBlock
{
    public static readonly DependencyProperty CommandProperty
        = DependencyProperty.Register(nameof(Command),
            typeof(ICommand),
            typeof(LinkText),
            new PropertyMetadata(null));

    public static readonly DependencyProperty CommandParameterProperty
        = DependencyProperty.Register(nameof(CommandParameter),
            typeof(object),
            typeof(LinkText),
            new PropertyMetadata(null));

    public ICommand? Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public LinkText()
    {
        Cursor = Cursors.Hand;
        // The command runs on button press, not on release, and nothing happens when no Command is
        // bound.
        MouseLeftButtonDown += (o, _) => { Command?.Execute(CommandParameter); };
    }
}
