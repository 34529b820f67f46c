/*
 * Adds three DataGrid features: a SelectedItems property that mirrors the selected cells, an
 * attached Autoscroll flag and an attached DisplayRowNumber flag. SelectedItems is refreshed on
 * every SelectedCellsChanged of the grid the behavior is attached to. Autoscroll keeps one
 * CollectionChanged handler per grid in a static dictionary, removes it on Unloaded and adds it
 * back on Loaded; each handler scrolls the last item into view. DisplayRowNumber writes 1-based
 * row indexes into row headers as rows load and whenever the item container generator reports
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Xaml.Behaviors;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public partial class DataGridBehavior : Behavior<DataGrid>
{
    /// <summary>
    /// Binds two-way by default, so a binding receives the selection without Mode=TwoWay; the
    /// default value is an empty sequence.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
        nameof(SelectedItems), typeof(IEnumerable<object>), typeof(DataGridBehavior),
        new FrameworkPropertyMetadata(Enumerable.Empty<object>(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty AutoscrollProperty = DependencyProperty.RegisterAttached(
        "Autoscroll", typeof(bool), typeof(DataGridBehavior), new PropertyMetadata(false, AutoscrollChangedCallback));

    /// <summary>
    /// Maps each grid to the handler subscribed on its Items, so the same delegate instance can be
    /// removed later. The static dictionary references the grid until it is unsubscribed.
    /// </summary>
    private static readonly Dictionary<DataGrid, NotifyCollectionChangedEventHandler>
        _handlersDict = new();

    public static DependencyProperty DisplayRowNumberProperty = DependencyProperty.RegisterAttached(
        "DisplayRowNumber", typeof(bool), typeof(DataGridBehavior), new FrameworkPropertyMetadata(false, OnDisplayRowNumberChanged));

    public IEnumerable<object>? SelectedItems
    {
        get => (IEnumerable<object>?)GetValue(SelectedItemsProperty);
        set => SetValue(SelectedItemsProperty, value);
    }

    private static void AutoscrollChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
    {
        if (dependencyObject is not DataGrid dataGrid)
        {
            // Autoscroll may only be set on a DataGrid; any other target throws.
            throw new InvalidOperationException("Dependency object is not DataGrid.");
        }

        if ((bool)args.NewValue)
        {
            SubscribeAutoScrollHandler(dataGrid);
            dataGrid.Unloaded += DataGridOnUnloaded;
            dataGrid.Loaded += DataGridOnLoaded;
        }
        else
        {
            UnsubscribeAutoScrollHandler(dataGrid);
            dataGrid.Unloaded -= DataGridOnUnloaded;
            dataGrid.Loaded -= DataGridOnLoaded;
        }
    }

    private static void SubscribeAutoScrollHandler(DataGrid dataGrid)
    {
        // Both the change callback and Loaded subscribe, so this guard prevents a second handler
        // for the same grid.
        if (_handlersDict.ContainsKey(dataGrid))
        {
            return;
        }

        NotifyCollectionChangedEventHandler handler = (object? sender, NotifyCollectionChangedEventArgs eventArgs) => ScrollToEnd(dataGrid);
        _handlersDict.Add(dataGrid, handler);
        ((INotifyCollectionChanged)dataGrid.Items).CollectionChanged += handler;
        // Scrolls once right away, so a grid that already has items starts at its end.
        ScrollToEnd(dataGrid);
    }

    private static void UnsubscribeAutoScrollHandler(DataGrid dataGrid)
    {
        // TryGetValue leaves handler null when the grid has no entry, which makes a repeated
        // unsubscribe a no-op.
        _handlersDict.TryGetValue(dataGrid, out var handler);
        if (handler == null)
        {
            return;
        }

        ((INotifyCollectionChanged)dataGrid.Items).CollectionChanged -= handler;
        _handlersDict.Remove(dataGrid);
    }

    /// <summary>
    /// Re-subscribes only while Autoscroll is still true, restoring the handler removed by the
    /// previous Unloaded.
    /// </summary>
    private static void DataGridOnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
        var dataGrid = (DataGrid)sender;
        if (GetAutoscroll(dataGrid))
        {
            SubscribeAutoScrollHandler(dataGrid);
        }
    }

    private static void DataGridOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
    {
        var dataGrid = (DataGrid)sender;
        if (GetAutoscroll(dataGrid))
        {
            UnsubscribeAutoScrollHandler(dataGrid);
        }
    }

    /// <summary>
    /// 滚动到底
    /// </summary>
    private static void ScrollToEnd(DataGrid datagrid)
    {
        // An empty grid has no last item; Items[Count - 1] would be Items[-1].
        if (datagrid.Items.Count == 0)
        {
            return;
        }

        datagrid.ScrollIntoView(datagrid.Items[datagrid.Items.Count - 1]);
    }

    public static void SetAutoscroll(DependencyObject element, bool value)
    {
        element.SetValue(AutoscrollProperty, value);
    }

    public static bool GetAutoscroll(DependencyObject element)
    {
        return (bool)element.GetValue(AutoscrollProperty);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.SelectedCellsChanged += OnSelectedCellsChanged;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.SelectedCellsChanged -= OnSelectedCellsChanged;
    }

    private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
    {
        // SetCurrentValue changes the value without replacing a binding on SelectedItems. Distinct
        // collapses items that have several selected cells; e.g. three selected cells in one row
        // give that row's item once. The value is a deferred LINQ query, so it reads SelectedCells
        // again each time it is enumerated.
        SetCurrentValue(SelectedItemsProperty, AssociatedObject.SelectedCells.Where(x => x.IsValid)
            .Select(x => x.Item).Distinct());
    }

    /// <summary>
    /// 为DataGird中的行显示行号（索引）设置的依赖属性的获取器
    /// </summary>
    /// <param name="target">DataGird对象</param>
    /// <returns>布尔值</returns>
    public static bool GetDisplayRowNumber(DependencyObject target)
    {
        return (bool)target.GetValue(DisplayRowNumberProperty);
    }

    /// <summary>
    /// 为DataGird中的行显示行号（索引）设置的依赖属性的设置器
    /// </summary>
    /// <param name="target">DataGird对象</param>
    /// <param name="value">布尔值</param>
    public static void SetDisplayRowNumber(DependencyObject target, bool value)
    {
        target.SetValue(DisplayRowNumberProperty, value);
    }

    /// <summary>
    /// 处理数据框中行首显示的行号（索引）
    /// </summary>
    /// <param name="target">数据框控件DataGird</param>
    /// <param name="e">依赖属性修改的附加参数</param>
    private static void OnDisplayRowNumberChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
    {
        DataGrid dataGrid = (target as DataGrid)!;

        // Handlers are attached only when the value becomes true. When it is set to false, each
        // handler removes itself the next time it fires and finds the flag false.
        if ((bool)e.NewValue)
        {
            EventHandler<DataGridRowEventArgs>? loadingRow = null;
            loadingRow = (_, rowEventArgs) =>
            {
                if (!GetDisplayRowNumber(dataGrid))
                {
                    dataGrid.LoadingRow -= loadingRow;
                    return;
                }

                // GetIndex is zero-based, so the row at index 4 shows header 5.
                rowEventArgs.Row.Header = rowEventArgs.Row.GetIndex() + 1;
            };

            ItemsChangedEventHandler? itemsChanged = null;
            itemsChanged = (_, _) =>
            {
                if (!GetDisplayRowNumber(dataGrid))
                {
                    dataGrid.ItemContainerGenerator.ItemsChanged -= itemsChanged;
                    return;
                }

                // Inserting or removing items shifts the indexes of rows already loaded, which
                // LoadingRow does not revisit, so every realized row is renumbered here.
                GetVisualChildCollection<DataGridRow>(dataGrid).ForEach(row => row.Header = row.GetIndex() + 1);
            };

            dataGrid.LoadingRow += loadingRow;
            dataGrid.ItemContainerGenerator.ItemsChanged += itemsChanged;
        }
    }

    /// <summary>
    /// Throws when parent is not a DependencyObject; otherwise returns every descendant of type T.
    /// </summary>
    private static List<T> GetVisualChildCollection<T>(object parent) where T : Visual
    {
        var visualCollection = new List<T>();
        GetVisualChildCollection(parent as DependencyObject ?? throw new Exception(), visualCollection);
        return visualCollection;
    }

    private static void GetVisualChildCollection<T>(DependencyObject parent, List<T> visualCollection) where T : Visual
    {
        // Depth-first over the visual tree, collecting every descendant of type T.
        int count = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T visual)
            {
                visualCollection.Add(visual);
            }
            // Recursion continues below a matching child, so nested T elements are collected too.
            GetVisualChildCollection(child, visualCollection);
        }
    }
}
