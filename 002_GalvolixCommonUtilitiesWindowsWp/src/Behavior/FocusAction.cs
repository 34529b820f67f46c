/*
 * Focuses the attached element through the dispatcher queue when the trigger fires, unless it
 * already has focus.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class FocusAction : TriggerAction<UIElement>
{
    protected override void Invoke(object parameter)
    {
        AssociatedObject.Dispatcher.BeginInvoke(() =>
        {
            if (!AssociatedObject.IsFocused) AssociatedObject.Focus();
        });
    }
}
