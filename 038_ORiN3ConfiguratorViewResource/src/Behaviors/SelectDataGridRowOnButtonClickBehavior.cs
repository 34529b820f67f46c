/*
 * Hooks Button.Click through the base class's attach and detach pair, so each click selects the
 * DataGrid row holding the button and clears any other selection.
 */
using System.Windows.Controls;
using System.Windows;

namespace ORiN3.Configurator.ViewResource.Behaviors;

/// <summary>
/// ボタンのクリック時に対象 DataGrid の行を選択するビヘイビアです。
/// </summary>
public class SelectDataGridRowOnButtonClickBehavior : SelectDataGridRowBehaviorBase<Button>
{
    /// <inheritdoc />
    protected override void AttachHandler()
    {
        AssociatedObject.Click += OnClick;
    }
    
    /// <inheritdoc />
    protected override void DetachHandler()
    {
        AssociatedObject.Click -= OnClick;
    }

    private void OnClick(object sender, RoutedEventArgs e)
    {
        // The sender is the clicked button, which becomes the starting point of the upward search
        // for its row.
        SelectRow(sender);
    }
}
