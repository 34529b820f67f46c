/*
 * Moves the DataGrid's current cell on Enter and Shift+Enter, and starts editing the current cell
 * on F2. The PreviewKeyDown handler commits any edit in progress and picks a target cell with one
 * of four search methods, chosen by Orientation and the Shift key. It then focuses the grid and
 * sets SelectedItem before CurrentCell. Each search skips cells that are disabled or whose
 * container cannot be obtained through GetCell, GetRow and FindVisualChild, and it returns the
 * starting cell when nothing qualifies. Vertical mode stays in one column; Horizontal mode walks
 * along a row and wraps to the neighbouring row.
 */
using System.Windows.Automation;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class CellFocusNavigationBehavior : Behavior<DataGrid>
{
    /// <summary>
    /// Defaults to Vertical; any value other than Horizontal uses the up/down searches.
    /// </summary>
    public static DependencyProperty OrientationProperty =
        DependencyProperty.Register(nameof(Orientation), typeof(OrientationType), typeof(CellFocusNavigationBehavior),
            new PropertyMetadata(OrientationType.Vertical));

    public OrientationType Orientation
    {
        get => (OrientationType)GetValue(OrientationProperty);
        set => SetValue(OrientationProperty, value);
    }

    protected override void OnAttached()
    {
        new StackPanel();
        // The tunneling Preview event lets this handler see Enter before the DataGrid's own key
        // handling, and setting Handled in the navigation methods stops that default move.
        AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
        base.OnAttached();
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        base.OnDetaching();
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            // Shift is read from the global keyboard state: Shift+Enter moves backward (up or
            // left) and plain Enter moves forward.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                NavigatePreCell(e);
            else
                NavigateNextCell(e);
        }
        else if (e.Key == Key.F2)
        {
            // Handled is left false here, so F2 still continues on to the grid's own handling.
            NavigateFocus(e);
        }
    }

    /// <summary>
    /// Starts editing the current cell and gives focus to the first ComboBox found in the cell's
    /// visual tree. Nothing happens if there is no valid current cell or its container cannot be
    /// found.
    /// </summary>
    private void NavigateFocus(KeyEventArgs e)
    {
        var cellInfo = AssociatedObject.CurrentCell;
        if (!cellInfo.IsValid) return;
        var cell = GetCell(cellInfo);
        if (cell is null) return;
        AssociatedObject.BeginEdit();
        var comboBox = FindVisualChild<ComboBox>(cell);
        if (comboBox is not null && !comboBox.IsFocused)
            comboBox.Focus();
    }

    private void NavigatePreCell(KeyEventArgs e)
    {
        // Commits the cell edit before the current cell changes, then also commits the cell
        // content's BindingGroup.
        AssociatedObject.CommitEdit(DataGridEditingUnit.Cell, true);
        var cellInfo = AssociatedObject.CurrentCell;
        // With no valid current cell the method returns before setting Handled, so the key falls
        // through to the grid's default handling.
        if (!cellInfo.IsValid) return;
        cellInfo.Column.GetCellContent(cellInfo.Item)?.BindingGroup.CommitEdit();

        var nextCellInfo = Orientation == OrientationType.Horizontal
            ? GetNextLeftFocusCell(cellInfo)
            : GetNextUpFocusCell(cellInfo);

        // Equal cell info means no target was found. Focus is left alone, but the key is still
        // marked handled below, so Enter at a boundary does nothing.
        if (cellInfo != nextCellInfo)
        {
            AssociatedObject.Focus();
            AssociatedObject.SelectedItem = nextCellInfo.Item; /*为确保正确加载单元格，而手动触发样式*/
            AssociatedObject.CurrentCell = nextCellInfo;
        }

        e.Handled = true;
    }

    /// <summary>
    /// Mirror of NavigatePreCell that searches right or down instead of left or up.
    /// </summary>
    private void NavigateNextCell(KeyEventArgs e)
    {
        AssociatedObject.CommitEdit(DataGridEditingUnit.Cell, true);
        var cellInfo = AssociatedObject.CurrentCell;
        if (!cellInfo.IsValid) return;
        cellInfo.Column.GetCellContent(cellInfo.Item)?.BindingGroup.CommitEdit();

        var nextCellInfo = Orientation == OrientationType.Horizontal
            ? GetNextRightFocusCell(cellInfo)
            : GetNextDownFocusCell(cellInfo);

        if (cellInfo != nextCellInfo)
        {
            AssociatedObject.Focus();
            AssociatedObject.SelectedItem = nextCellInfo.Item; /*为确保正确加载单元格，而手动触发样式*/
            AssociatedObject.CurrentCell = nextCellInfo;
        }

        e.Handled = true;
    }

    /// <summary>
    /// Scans the same column downward from the next row and returns the first enabled cell; e.g.
    /// from row 2 of 5 with row 3 disabled it returns row 4. The current cell comes back if its
    /// item is not in Items, if it is on the last row, or if every cell below is disabled.
    /// </summary>
    private DataGridCellInfo GetNextDownFocusCell(DataGridCellInfo currentCellInfo)
    {
        var currentColumn = currentCellInfo.Column.DisplayIndex;
        var currentRow = AssociatedObject.Items.IndexOf(currentCellInfo.Item);
        if (currentRow == -1) return currentCellInfo;

        var nextRow = currentRow + 1;
        if (nextRow == AssociatedObject.Items.Count) return currentCellInfo;
        while (nextRow < AssociatedObject.Items.Count)
        {
            if (IsCellEnabled(nextRow, currentColumn))
                return new DataGridCellInfo(AssociatedObject.Items[nextRow], AssociatedObject.Columns[currentColumn]);
            nextRow += 1;
        }

        return currentCellInfo;
    }

    /// <summary>
    /// Walks right along the row, wrapping to column 0 of the next row. Example with 3 columns and
    /// 2 rows, starting at row 0, column 2: nextColumn becomes 3, so the search moves to row 1 and
    /// tries columns 0 to 2. If all of these are disabled, nextColumn reaches 3 on the last row,
    /// the loop ends and the current cell is returned.
    /// </summary>
    private DataGridCellInfo GetNextRightFocusCell(DataGridCellInfo currentCellInfo)
    {
        var currentColumn = currentCellInfo.Column.DisplayIndex;
        var currentRow = AssociatedObject.Items.IndexOf(currentCellInfo.Item);
        if (currentRow == -1) return currentCellInfo;

        var nextColumn = currentColumn + 1;
        var nextRow = currentRow;
        // At the last column of the last row there is nowhere to go.
        if (nextColumn == AssociatedObject.Columns.Count && nextRow == AssociatedObject.Items.Count - 1)
            return currentCellInfo;
        if (nextColumn == AssociatedObject.Columns.Count)
        {
            nextRow += 1;
            nextColumn = 0;
        }

        while (nextColumn < AssociatedObject.Columns.Count)
        {
            if (IsCellEnabled(nextRow, nextColumn))
                return new DataGridCellInfo(AssociatedObject.Items[nextRow], AssociatedObject.Columns[nextColumn]);
            nextColumn += 1;
            // Wrapping stops on the last row, which lets nextColumn reach Columns.Count and end
            // the loop.
            if (nextColumn == AssociatedObject.Columns.Count && nextRow != AssociatedObject.Items.Count - 1)
            {
                nextRow += 1;
                nextColumn = 0;
            }
        }

        return currentCellInfo;
    }

    /// <summary>
    /// Mirror of the downward search, stopping after row 0.
    /// </summary>
    private DataGridCellInfo GetNextUpFocusCell(DataGridCellInfo currentCellInfo)
    {
        var currentColumn = currentCellInfo.Column.DisplayIndex;
        var currentRow = AssociatedObject.Items.IndexOf(currentCellInfo.Item);
        if (currentRow == -1) return currentCellInfo;

        var nextRow = currentRow - 1;
        if (nextRow < 0) return currentCellInfo;
        while (nextRow >= 0)
        {
            if (IsCellEnabled(nextRow, currentColumn))
                return new DataGridCellInfo(AssociatedObject.Items[nextRow], AssociatedObject.Columns[currentColumn]);
            nextRow -= 1;
        }

        return currentCellInfo;
    }

    /// <summary>
    /// Mirror of the rightward search: walks left and wraps to the last column of the previous row,
    /// stopping after column 0 of row 0.
    /// </summary>
    private DataGridCellInfo GetNextLeftFocusCell(DataGridCellInfo currentCellInfo)
    {
        var currentColumn = currentCellInfo.Column.DisplayIndex;
        var currentRow = AssociatedObject.Items.IndexOf(currentCellInfo.Item);
        if (currentRow == -1) return currentCellInfo;

        var nextColumn = currentColumn - 1;
        var nextRow = currentRow;
        if (nextColumn < 0 && nextRow == 0) return currentCellInfo;
        if (nextColumn < 0)
        {
            nextRow -= 1;
            nextColumn = AssociatedObject.Columns.Count - 1;
        }

        while (nextColumn >= 0)
        {
            if (IsCellEnabled(nextRow, nextColumn))
                return new DataGridCellInfo(AssociatedObject.Items[nextRow], AssociatedObject.Columns[nextColumn]);
            nextColumn -= 1;
            if (nextColumn < 0 && nextRow != 0)
            {
                nextRow -= 1;
                nextColumn = AssociatedObject.Columns.Count - 1;
            }
        }

        return currentCellInfo;
    }

    /// <summary>
    /// A cell whose container cannot be obtained counts as disabled, so the searches skip it.
    /// </summary>
    private bool IsCellEnabled(int rowIndex, int columnIndex)
    {
        var cell = GetCell(rowIndex, columnIndex);
        return cell is not null && cell.IsEnabled;
    }

    private DataGridCell? GetCell(DataGridCellInfo cellInfo)
    {
        if (!cellInfo.IsValid) return null;
        var currentColumn = cellInfo.Column.DisplayIndex;
        var currentRow = AssociatedObject.Items.IndexOf(cellInfo.Item);
        if (currentRow == -1) return null;
        return GetCell(currentRow, currentColumn);
    }

    /// <summary>
    /// Finds the row container first, then takes the cell container by column index from the row's
    /// DataGridCellsPresenter.
    /// </summary>
    private DataGridCell? GetCell(int rowIndex, int columnIndex)
    {
        var row = GetRow(rowIndex);
        if (row is null) return null;
        var presenter = FindVisualChild<DataGridCellsPresenter>(row);
        return presenter?.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
    }

    /// <summary>
    /// ContainerFromIndex gives null for a row without a generated container. The row is then
    /// scrolled into view and looked up once more, so a search may scroll the grid while probing
    /// rows. A null result is passed on to the caller.
    /// </summary>
    private DataGridRow? GetRow(int rowIndex)
    {
        var row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(rowIndex);
        if (row is null)
        {
            AssociatedObject.ScrollIntoView(AssociatedObject.Items[rowIndex]);
            row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(rowIndex);
        }

        return row;
    }

    /// <summary>
    /// Depth-first search that returns the first descendant of type childItem in child order, or
    /// null when there is none.
    /// </summary>
    private childItem? FindVisualChild<childItem>(DependencyObject obj)
        where childItem : DependencyObject
    {
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
        {
            var child = VisualTreeHelper.GetChild(obj, i);
            if (child is not null && child is childItem item)
                return item;
            if (child is null) return null;
            var childOfChild = FindVisualChild<childItem>(child);
            if (childOfChild is not null) return childOfChild;
        }

        return null;
    }
}
