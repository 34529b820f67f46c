/*
 * Opens a ComboBox's drop-down when F2 is released while the list is closed. The handler is hooked
 * to the preview key-up event on attach and removed on detach.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class OpenComboBoxBehavior : Microsoft.Xaml.Behaviors.Behavior<ComboBox>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.PreviewKeyUp += OnPreviewKeyDown;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.PreviewKeyUp -= OnPreviewKeyDown;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // F2 with the list already open leaves it open, and other keys are ignored.
        if (e.Key == Key.F2 && AssociatedObject.IsDropDownOpen == false)
        {
            AssociatedObject.IsDropDownOpen = true;
        }
    }
}
