/*
 * When the trigger parameter is an IItemMessage, queues on the dispatcher a change of current cell
 * to that item's first column, then begins and commits an edit there.
 */
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class CurrentCellChangingAction : TriggerAction<DataGrid>
{
    protected override void Invoke(object parameter)
    {
        AssociatedObject.Dispatcher.BeginInvoke(() =>
        {
            if (parameter is IItemMessage itemMessage)
            {
                AssociatedObject.CurrentCell = new DataGridCellInfo(itemMessage.Item, AssociatedObject.Columns[0]);
                AssociatedObject.BeginEdit();
                AssociatedObject.CommitEdit();
            }
        });
    }
}
