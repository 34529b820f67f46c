/*
 * Lets a mouse press on a Label toggle the CheckBox set as its Target, provided that CheckBox is
 * enabled; a CheckBox in the indeterminate (null) state stays null.
 */
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using System.Windows.Input;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class CheckBoxLabelBehavior : Behavior<Label>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.MouseDown += MouseDown;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.MouseDown -= MouseDown;
    }

    private void MouseDown(object sender, MouseButtonEventArgs e)
    {
        var checkBox = AssociatedObject.Target as CheckBox;
        if (checkBox is not null && checkBox.IsEnabled)
            checkBox.IsChecked = checkBox.IsChecked == null ? null : !checkBox.IsChecked;
    }
}
