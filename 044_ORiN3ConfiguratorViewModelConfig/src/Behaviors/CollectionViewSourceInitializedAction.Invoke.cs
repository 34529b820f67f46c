using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Behaviors;

internal partial class CollectionViewSourceInitializedAction
{
    /// <summary>
    /// Once the list's collection view exists, it is refreshed so the view model's log filter (set on
    /// the default view of the log collection) is applied to the items already in it.
    /// </summary>
    protected override void Invoke(object? parameter)
    {
        if (AssociatedObject?.ItemsSource is null)
        {
            return;
        }

        CollectionViewSource.GetDefaultView(AssociatedObject.ItemsSource)?.Refresh();
    }
}
