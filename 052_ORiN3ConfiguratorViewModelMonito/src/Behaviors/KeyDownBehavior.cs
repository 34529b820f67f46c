/*
 * Puts a DataGrid cell into edit mode when a key is pressed on the attached Grid or on that cell.
 * Key handlers are hooked in OnAttached and unhooked in OnDetaching.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewModel.Monitor.Behaviors;

internal class KeyDownBehavior : Behavior<Grid>
{
    /// <summary>
    /// Bindable so XAML can supply the cell to edit; it is null by default.
    /// </summary>
    public static readonly DependencyProperty CellProperty
        = DependencyProperty.Register(nameof(Cell), typeof(DataGridCell), typeof(KeyDownBehavior), new UIPropertyMetadata(null));

    public DataGridCell? Cell
    {
        get { return (DataGridCell?)GetValue(CellProperty); }
        set { SetValue(CellProperty, value); }
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.KeyDown += OnKeyDown;
        // Cell is read only once here, so a cell set after attaching gets no key handler of its
        // own.
        if (Cell != null)
        {
            Cell.KeyDown += CellKeyDown;
        }
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.KeyDown -= OnKeyDown;
        if (Cell != null)
        {
            Cell.KeyDown -= CellKeyDown;
        }
    }

    private void CellKeyDown(object sender, KeyEventArgs e)
    {
        Cell!.IsEditing = true;
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (Cell != null)
        {
            Cell.IsEditing = true;
        }
    }
}
