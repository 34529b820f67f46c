/*
 * Serves as the base for behaviors that select the DataGrid row containing the clicked element.
 * OnAttached and OnDetaching call the derived class's AttachHandler and DetachHandler to hook and
 * unhook its event, and that handler calls SelectRow. SelectRow climbs the visual tree to the
 * nearest DataGridRow, then from that row to the nearest DataGrid, clears the grid's selection and
 * selects just that row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewResource.Behaviors;

/// <summary>
/// クリック時に DataGrid の対象行を選択するための共通動作を提供します。
/// </summary>
public abstract class SelectDataGridRowBehaviorBase<T> : Behavior<T>
    where T : UIElement
{
    /// <summary>
    /// 派生クラスでイベントハンドラーを登録します。
    /// </summary>
    protected abstract void AttachHandler();

    /// <summary>
    /// 派生クラスでイベントハンドラーを解除します。
    /// </summary>
    protected abstract void DetachHandler();

    /// <inheritdoc />
    protected override void OnAttached()
    {
        base.OnAttached();
        AttachHandler();
    }
    
    /// <inheritdoc />
    protected override void OnDetaching()
    {
        base.OnDetaching();
        DetachHandler();
    }

    /// <summary>
    /// クリックされたオブジェクトが属する DataGrid 行を探し、行を選択状態に切り替えます。
    /// </summary>
    /// <param name="sender">クリック元オブジェクト。</param>
    protected void SelectRow(object sender)
    {
        if (sender is not UIElement control)
        {
            return;
        }

        // Both the row and its DataGrid must be found; an element outside any row leaves the
        // selection unchanged.
        if (TryFindVisualParent(control, out DataGridRow? row)
            && TryFindVisualParent(row, out DataGrid? dataGrid))
        {
            // Clearing first leaves only this row selected, even when other rows were selected
            // before.
            dataGrid.SelectedItems.Clear();
            row.IsSelected = true;
        }
    }

    private bool TryFindVisualParent<TParent>(DependencyObject child, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out TParent? parent)
        where TParent : DependencyObject
    {
        parent = FindVisualParent<TParent>(child);
        return parent is not null;
    }

    private TParent? FindVisualParent<TParent>(DependencyObject child)
        where TParent : DependencyObject
    {
        // The search starts at the parent, so the child itself is never returned even if it is of
        // type TParent.
        DependencyObject? parent = VisualTreeHelper.GetParent(child);

        if (parent is null)
        {
            return null;
        }

        if (parent is TParent typedParent)
        {
            return typedParent;
        }

        // Recurses until a TParent is found or the root, whose parent is null, is passed.
        return FindVisualParent<TParent>(parent);
    }
}
