/*
 * Makes clicking a Button close the window that contains it with a dialog result of true, by
 * finding that window from the button and setting its DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class OkButtonClickedBehavior : Microsoft.Xaml.Behaviors.Behavior<Button>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Click += OnOkButtonClicked;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.Click -= OnOkButtonClicked;
    }

    public void OnOkButtonClicked(object sender, RoutedEventArgs e)
    {
        Window parentWindow = Window.GetWindow(AssociatedObject);
        // WPF accepts DialogResult only on a window shown with ShowDialog; on other windows the
        // assignment throws.
        parentWindow.DialogResult = true;
    }
}
