/*
 * Scrolls a ListBox or DataGrid to the new value carried by a DependencyPropertyChangedEventArgs
 * parameter. The scroll is queued on the control's dispatcher, so it runs after the current work.
 * Any other parameter type, a null new value or another kind of ItemsControl does nothing, and
 * exceptions raised while scrolling are discarded.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class ScrollIntoViewAction : Microsoft.Xaml.Behaviors.TriggerAction<ItemsControl>
{
    protected override void Invoke(object parameter)
    {
        AssociatedObject.Dispatcher.BeginInvoke((Action)(() =>
        {
            if (parameter is DependencyPropertyChangedEventArgs ev)
            {
                if (ev.NewValue != null)
                {
                    try
                    {
                        // DataGrid does not derive from ListBox, so each type is tested and called
                        // on its own.
                        if (AssociatedObject is ListBox listBox)
                        {
                            listBox.ScrollIntoView(ev.NewValue);
                        }
                        else if (AssociatedObject is DataGrid dataGrid)
                        {
                            dataGrid.ScrollIntoView(ev.NewValue);
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }));
    }
}
