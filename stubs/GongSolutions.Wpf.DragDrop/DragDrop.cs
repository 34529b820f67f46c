// Stand-in for the gong-wpf-dragdrop library (assembly GongSolutions.Wpf.DragDrop): drag sources, drop targets and the attached properties that wire them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]
[assembly: XmlnsPrefix("urn:gong-wpf-dragdrop", "dd")]

namespace GongSolutions.Wpf.DragDrop;

/// <summary>What is being dragged.</summary>
public interface IDragInfo
{
    object? Data { get; set; }
    object? SourceItem { get; }
    UIElement VisualSource { get; }
    Point DragStartPosition { get; }
    DragDropEffects Effects { get; set; }
}

/// <summary>Where something is dropped.</summary>
public interface IDropInfo
{
    object? Data { get; }
    IDragInfo? DragInfo { get; }
    object? TargetItem { get; }
    UIElement VisualTarget { get; }
    Point DropPosition { get; }
    DragDropEffects Effects { get; set; }
}

/// <summary>Decides what a drag carries.</summary>
public interface IDragSource
{
    void StartDrag(IDragInfo dragInfo);
    bool CanStartDrag(IDragInfo dragInfo);
    void Dropped(IDropInfo dropInfo);
    void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo);
    void DragCancelled();
    bool TryCatchOccurredException(Exception exception);
}

/// <summary>Decides what a drop does.</summary>
public interface IDropTarget
{
    void DragOver(IDropInfo dropInfo);
    void Drop(IDropInfo dropInfo);
}

internal sealed class DragInfo : IDragInfo
{
    public DragInfo(UIElement visualSource, object? sourceItem, Point dragStartPosition)
    {
        VisualSource = visualSource;
        SourceItem = sourceItem;
        DragStartPosition = dragStartPosition;
    }

    public object? Data { get; set; }
    public object? SourceItem { get; }
    public UIElement VisualSource { get; }
    public Point DragStartPosition { get; }
    public DragDropEffects Effects { get; set; } = DragDropEffects.None;
}

internal sealed class DropInfo : IDropInfo
{
    public DropInfo(object? data, IDragInfo? dragInfo, object? targetItem, UIElement visualTarget, Point dropPosition)
    {
        Data = data;
        DragInfo = dragInfo;
        TargetItem = targetItem;
        VisualTarget = visualTarget;
        DropPosition = dropPosition;
    }

    public object? Data { get; }
    public IDragInfo? DragInfo { get; }
    public object? TargetItem { get; }
    public UIElement VisualTarget { get; }
    public Point DropPosition { get; }
    public DragDropEffects Effects { get; set; } = DragDropEffects.None;
}

/// <summary>Attached properties that make elements drag sources and drop targets.</summary>
public static class DragDrop
{
    private const string DataFormat = "GongSolutions.Wpf.DragDrop";
    private static Point? _dragStartPoint;
    private static object? _dragStartItem;

    public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
        "IsDragSource", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDragSourceChanged));

    public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
        "IsDropTarget", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDropTargetChanged));

    public static readonly DependencyProperty DragHandlerProperty = DependencyProperty.RegisterAttached(
        "DragHandler", typeof(IDragSource), typeof(DragDrop));

    public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
        "DropHandler", typeof(IDropTarget), typeof(DragDrop));

    public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);
    public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);
    public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);
    public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);
    public static IDragSource? GetDragHandler(UIElement target) => (IDragSource?)target.GetValue(DragHandlerProperty);
    public static void SetDragHandler(UIElement target, IDragSource value) => target.SetValue(DragHandlerProperty, value);
    public static IDropTarget? GetDropHandler(UIElement target) => (IDropTarget?)target.GetValue(DropHandlerProperty);
    public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

    private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not UIElement element)
        {
            return;
        }
        element.PreviewMouseLeftButtonDown -= OnDragSourceMouseDown;
        element.PreviewMouseMove -= OnDragSourceMouseMove;
        if ((bool)e.NewValue)
        {
            element.PreviewMouseLeftButtonDown += OnDragSourceMouseDown;
            element.PreviewMouseMove += OnDragSourceMouseMove;
        }
    }

    private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not UIElement element)
        {
            return;
        }
        element.AllowDrop = (bool)e.NewValue;
        element.PreviewDragOver -= OnDropTargetDragOver;
        element.PreviewDrop -= OnDropTargetDrop;
        if ((bool)e.NewValue)
        {
            element.PreviewDragOver += OnDropTargetDragOver;
            element.PreviewDrop += OnDropTargetDrop;
        }
    }

    /// <summary>The data item of the element under the mouse: the DataContext of the nearest item container, else of the element hit.</summary>
    private static object? ItemAt(UIElement root, DependencyObject? hit)
    {
        for (var current = hit; current != null && !ReferenceEquals(current, root); current = VisualTreeHelper.GetParent(current))
        {
            if (current is TreeViewItem or ListBoxItem or DataGridRow)
            {
                return ((FrameworkElement)current).DataContext;
            }
        }
        return (hit as FrameworkElement)?.DataContext;
    }

    private static void OnDragSourceMouseDown(object sender, MouseButtonEventArgs e)
    {
        var element = (UIElement)sender;
        _dragStartPoint = e.GetPosition(element);
        _dragStartItem = ItemAt(element, e.OriginalSource as DependencyObject);
    }

    private static void OnDragSourceMouseMove(object sender, MouseEventArgs e)
    {
        var element = (UIElement)sender;
        if (_dragStartPoint is not Point start || e.LeftButton != MouseButtonState.Pressed)
        {
            return;
        }
        var position = e.GetPosition(element);
        if (Math.Abs(position.X - start.X) < SystemParameters.MinimumHorizontalDragDistance
            && Math.Abs(position.Y - start.Y) < SystemParameters.MinimumVerticalDragDistance)
        {
            return;
        }
        _dragStartPoint = null;
        var dragInfo = new DragInfo(element, _dragStartItem, start);
        var handler = GetDragHandler(element) ?? _dragStartItem as IDragSource;
        try
        {
            if (handler != null)
            {
                if (!handler.CanStartDrag(dragInfo))
                {
                    return;
                }
                handler.StartDrag(dragInfo);
            }
            else
            {
                // With no drag handler, this stub drags only the one item found under the mouse at
                // button-down. The library's default drag handler drags the source's selected
                // items instead.
                dragInfo.Data = dragInfo.SourceItem;
                dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
            }
            if (dragInfo.Effects == DragDropEffects.None || dragInfo.Data == null)
            {
                return;
            }
            var dataObject = new DataObject(DataFormat, dragInfo);
            var result = System.Windows.DragDrop.DoDragDrop(element, dataObject, dragInfo.Effects);
            if (result == DragDropEffects.None)
            {
                handler?.DragCancelled();
            }
            handler?.DragDropOperationFinished(result, dragInfo);
        }
        catch (Exception ex)
        {
            if (handler == null || !handler.TryCatchOccurredException(ex))
            {
                throw;
            }
        }
    }

    private static DropInfo? CreateDropInfo(UIElement element, DragEventArgs e)
    {
        var dragInfo = e.Data.GetDataPresent(DataFormat) ? e.Data.GetData(DataFormat) as IDragInfo : null;
        var data = dragInfo != null ? dragInfo.Data : e.Data;
        return new DropInfo(data, dragInfo, ItemAt(element, e.OriginalSource as DependencyObject), element, e.GetPosition(element));
    }

    private static IDropTarget? DropHandlerOf(UIElement element)
        => GetDropHandler(element) ?? (element as FrameworkElement)?.DataContext as IDropTarget;

    private static void OnDropTargetDragOver(object sender, DragEventArgs e)
    {
        var element = (UIElement)sender;
        var dropInfo = CreateDropInfo(element, e)!;
        // When no DropHandler is set and the DataContext is not an IDropTarget, nothing sets
        // Effects, so it stays None and the drop is refused. The library instead falls back to its
        // default drop handler, which moves or copies the dragged items into the target's items
        // source.
        DropHandlerOf(element)?.DragOver(dropInfo);
        e.Effects = dropInfo.Effects;
        e.Handled = true;
    }

    private static void OnDropTargetDrop(object sender, DragEventArgs e)
    {
        var element = (UIElement)sender;
        var dropInfo = CreateDropInfo(element, e)!;
        var handler = DropHandlerOf(element);
        if (handler != null)
        {
            handler.DragOver(dropInfo);
            if (dropInfo.Effects != DragDropEffects.None)
            {
                handler.Drop(dropInfo);
                (dropInfo.DragInfo != null ? GetDragHandler(dropInfo.DragInfo.VisualSource) ?? dropInfo.DragInfo.SourceItem as IDragSource : null)?.Dropped(dropInfo);
            }
        }
        e.Effects = dropInfo.Effects;
        e.Handled = true;
    }
}
