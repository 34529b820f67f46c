// Stand-in for the DevZest WpfDocking library (assembly WpfDocking): the dock control, its panes, items and floating windows.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace DevZest.Windows.Docking;

/// <summary>Hosts dock items in four side panes around a document pane, and in floating windows.</summary>
public class DockControl : Control
{
    public static readonly DependencyProperty DockTreeZOrderProperty = DependencyProperty.Register(
        nameof(DockTreeZOrder), typeof(DockTreeZOrder), typeof(DockControl), new FrameworkPropertyMetadata(default(DockTreeZOrder), (d, e) => ((DockControl)d).Relayout()));

    private readonly DockPanel _root = new() { LastChildFill = true };
    private readonly Dictionary<DockPosition, DockPane> _positionPanes = new();
    private readonly ObservableCollection<DockItem> _dockItems = new();
    private readonly ObservableCollection<DockPane> _panes = new();
    private readonly ObservableCollection<FloatingWindow> _floatingWindows = new();
    private DockItem? _activeItem;

    public DockControl()
    {
        DockItems = new ReadOnlyObservableCollection<DockItem>(_dockItems);
        Panes = new ReadOnlyObservableCollection<DockPane>(_panes);
        FloatingWindows = new ReadOnlyObservableCollection<FloatingWindow>(_floatingWindows);
        AddVisualChild(_root);
        AddLogicalChild(_root);
        GetPane(DockPosition.Document);
        Relayout();
    }

    public event EventHandler? ActiveItemChanged;

    public event EventHandler<DockItemStateEventArgs>? DockItemStateChanged;

    /// <summary>Every item shown in this control and not closed, in the order first shown.</summary>
    public ReadOnlyObservableCollection<DockItem> DockItems { get; }

    /// <summary>The panes of the control itself (not of its floating windows).</summary>
    public ReadOnlyObservableCollection<DockPane> Panes { get; }

    public ReadOnlyObservableCollection<FloatingWindow> FloatingWindows { get; }

    public DockItem? ActiveItem
    {
        get => _activeItem;
        internal set
        {
            if (ReferenceEquals(_activeItem, value))
            {
                return;
            }
            _activeItem = value;
            ActiveItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public DockTreeZOrder DockTreeZOrder
    {
        get => (DockTreeZOrder)GetValue(DockTreeZOrderProperty);
        set => SetValue(DockTreeZOrderProperty, value);
    }

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => index == 0 ? _root : throw new ArgumentOutOfRangeException(nameof(index));

    protected override Size MeasureOverride(Size constraint)
    {
        _root.Measure(constraint);
        return _root.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeSize)
    {
        _root.Arrange(new Rect(arrangeSize));
        return arrangeSize;
    }

    internal DockPane GetPane(DockPosition position)
    {
        if (!_positionPanes.TryGetValue(position, out var pane))
        {
            pane = new DockPane(this, position, null);
            _positionPanes[position] = pane;
            _panes.Add(pane);
            Relayout();
        }
        return pane;
    }

    internal FloatingWindow CreateFloatingWindow(Rect bounds)
    {
        var window = new FloatingWindow(this)
        {
            Left = bounds.Left,
            Top = bounds.Top,
            Width = bounds.Width,
            Height = bounds.Height,
            Owner = Window.GetWindow(this),
        };
        _floatingWindows.Add(window);
        window.Closed += (s, e) => _floatingWindows.Remove(window);
        return window;
    }

    internal void Register(DockItem item)
    {
        if (!_dockItems.Contains(item))
        {
            _dockItems.Add(item);
        }
    }

    internal void Unregister(DockItem item)
    {
        _dockItems.Remove(item);
        if (ReferenceEquals(ActiveItem, item))
        {
            ActiveItem = null;
        }
    }

    internal void RaiseDockItemStateChanged(DockItemStateEventArgs e) => DockItemStateChanged?.Invoke(this, e);

    internal void Relayout()
    {
        _root.Children.Clear();
        foreach (var side in DockTreeZOrder.Sides)
        {
            var position = side switch
            {
                Dock.Left => DockPosition.Left,
                Dock.Right => DockPosition.Right,
                Dock.Top => DockPosition.Top,
                _ => DockPosition.Bottom,
            };
            if (_positionPanes.TryGetValue(position, out var pane))
            {
                DockPanel.SetDock(pane, side);
                _root.Children.Add(pane);
            }
        }
        if (_positionPanes.TryGetValue(DockPosition.Document, out var document))
        {
            _root.Children.Add(document);
        }
    }
}

/// <summary>A pane that shows its items as tabs.</summary>
public class DockPane : Control
{
    private readonly TabControl _tabs = new();
    private readonly ObservableCollection<DockItem> _items = new();
    private readonly ObservableCollection<DockItem> _activeItems = new();

    internal DockPane(DockControl dockControl, DockPosition position, FloatingWindow? floatingWindow)
    {
        DockControl = dockControl;
        Position = position;
        FloatingWindow = floatingWindow;
        Items = new ReadOnlyObservableCollection<DockItem>(_items);
        ActiveItems = new ReadOnlyObservableCollection<DockItem>(_activeItems);
        _tabs.ItemsSource = _items;
        var tabStyle = new Style(typeof(TabItem));
        tabStyle.Setters.Add(new Setter(HeaderedContentControl.HeaderProperty,
            new Binding("Content.TabText") { RelativeSource = RelativeSource.Self }));
        _tabs.ItemContainerStyle = tabStyle;
        _tabs.SelectionChanged += OnSelectionChanged;
        AddVisualChild(_tabs);
        AddLogicalChild(_tabs);
        UpdateVisibility();
    }

    public DockControl DockControl { get; }

    public DockPosition Position { get; }

    public FloatingWindow? FloatingWindow { get; }

    public ReadOnlyObservableCollection<DockItem> Items { get; }

    /// <summary>The item(s) the pane currently shows (the selected tab).</summary>
    public ReadOnlyObservableCollection<DockItem> ActiveItems { get; }

    public DockItem? SelectedItem => _tabs.SelectedItem as DockItem;

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => index == 0 ? _tabs : throw new ArgumentOutOfRangeException(nameof(index));

    protected override Size MeasureOverride(Size constraint)
    {
        _tabs.Measure(constraint);
        return _tabs.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeSize)
    {
        _tabs.Arrange(new Rect(arrangeSize));
        return arrangeSize;
    }

    internal void Insert(int index, DockItem item)
    {
        index = Math.Max(0, Math.Min(index, _items.Count));
        _items.Insert(index, item);
        UpdateVisibility();
    }

    internal void Remove(DockItem item)
    {
        _items.Remove(item);
        _activeItems.Remove(item);
        item.SetSelected(false);
        UpdateVisibility();
    }

    internal void Select(DockItem item)
    {
        _tabs.SelectedItem = item;
    }

    internal void SetSize(SplitterDistance size)
    {
        // A zero distance leaves the pane to size itself.
        if (size.Value <= 0)
        {
            return;
        }
        var parent = DockControl;
        switch (Position)
        {
            case DockPosition.Left:
            case DockPosition.Right:
                Width = size.ToPixels(parent.ActualWidth > 0 ? parent.ActualWidth : 800);
                break;
            case DockPosition.Top:
            case DockPosition.Bottom:
                Height = size.ToPixels(parent.ActualHeight > 0 ? parent.ActualHeight : 600);
                break;
        }
    }

    private void UpdateVisibility()
    {
        Visibility = _items.Count == 0 && Position != DockPosition.Document ? Visibility.Collapsed : Visibility.Visible;
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!ReferenceEquals(e.OriginalSource, _tabs))
        {
            return;
        }
        foreach (DockItem item in e.RemovedItems.OfType<DockItem>())
        {
            _activeItems.Remove(item);
            item.SetSelected(false);
        }
        foreach (DockItem item in e.AddedItems.OfType<DockItem>())
        {
            if (!_activeItems.Contains(item))
            {
                _activeItems.Add(item);
            }
            item.SetSelected(true);
        }
    }
}

/// <summary>A window that holds one pane of dock items outside the dock control.</summary>
public class FloatingWindow : Window
{
    private readonly ObservableCollection<DockPane> _panes = new();

    internal FloatingWindow(DockControl dockControl)
    {
        DockControl = dockControl;
        ShowInTaskbar = false;
        WindowStyle = WindowStyle.ToolWindow;
        // A floating window here always holds this one pane, so items shown into it become tabs of
        // that pane; in WpfDocking a floating window can hold several panes split beside one
        // another.
        var pane = new DockPane(dockControl, DockPosition.Float, this);
        _panes.Add(pane);
        Panes = new ReadOnlyObservableCollection<DockPane>(_panes);
        Content = pane;
        Closing += (s, e) =>
        {
            IsClosing = true;
            foreach (var item in pane.Items.ToList())
            {
                item.Close();
            }
        };
    }

    public DockControl DockControl { get; }

    public ReadOnlyObservableCollection<DockPane> Panes { get; }

    /// <summary>The panes that have items to show.</summary>
    public IList<DockPane> VisiblePanes => _panes.Where(p => p.Items.Count > 0).ToList();

    internal DockPane Pane => _panes[0];

    internal bool IsClosing { get; private set; }
}

/// <summary>Content that can be shown in a dock control's panes or floating windows.</summary>
public class DockItem : ContentControl
{
    public static readonly DependencyProperty TabTextProperty = DependencyProperty.Register(
        nameof(TabText), typeof(string), typeof(DockItem), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
        nameof(Description), typeof(string), typeof(DockItem), new FrameworkPropertyMetadata(null));

    private DockPane? _pane;
    private ShowAction? _showAction;

    public event EventHandler<DockItemStateEventArgs>? StateChanged;

    public string? TabText
    {
        get => (string?)GetValue(TabTextProperty);
        set => SetValue(TabTextProperty, value);
    }

    public string? Description
    {
        get => (string?)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public DockControl? DockControl { get; private set; }

    public DockPane? Pane => _pane;

    public DockPosition DockPosition { get; private set; } = DockPosition.Unknown;

    public bool IsSelected { get; private set; }

    internal void SetSelected(bool value) => IsSelected = value;

    public override string ToString() => TabText ?? Description ?? GetType().Name;

    /// <summary>Shows the item at a position of the dock control.</summary>
    public void Show(DockControl dockControl, DockPosition dockPosition, DockItemShowMethod showMethod)
    {
        if (dockPosition == DockPosition.Float)
        {
            Show(dockControl, new Rect(100, 100, 300, 300), showMethod);
            return;
        }
        if (dockPosition is DockPosition.Unknown or DockPosition.Dock or DockPosition.Hidden)
        {
            dockPosition = DockPosition.Document;
        }
        var pane = dockControl.GetPane(dockPosition);
        MoveTo(dockControl, pane, pane.Items.Count, dockPosition, showMethod,
            new ShowAsDockPositionAction { DockPosition = dockPosition });
    }

    /// <summary>Shows the item in a new floating window at the given screen bounds.</summary>
    public void Show(DockControl dockControl, Rect floatingWindowBounds, DockItemShowMethod showMethod)
    {
        var window = dockControl.CreateFloatingWindow(floatingWindowBounds);
        MoveTo(dockControl, window.Pane, 0, DockPosition.Float, showMethod, new ShowAsFloatingAction
        {
            Left = floatingWindowBounds.Left,
            Top = floatingWindowBounds.Top,
            Width = floatingWindowBounds.Width,
            Height = floatingWindowBounds.Height,
        });
        if (showMethod != DockItemShowMethod.Hide)
        {
            window.Show();
        }
    }

    /// <summary>Shows the item in a pane at one side of the target pane (in a floating window: as a tab of it).</summary>
    public void Show(DockPane targetPane, bool isAutoHide, Dock side, SplitterDistance size, bool isSizeForTarget, DockItemShowMethod showMethod)
    {
        var dockControl = targetPane.DockControl;
        var target = targetPane.Items.FirstOrDefault();
        var action = new ShowAsSidePaneAction
        {
            Target = target == null ? -1 : dockControl.DockItems.IndexOf(target),
            IsAutoHide = isAutoHide,
            Side = side,
            Size = size,
            IsSizeForTarget = isSizeForTarget,
        };
        if (targetPane.FloatingWindow != null)
        {
            MoveTo(dockControl, targetPane, targetPane.Items.Count, DockPosition.Float, showMethod, action);
            return;
        }
        // The side picks the single pane this control keeps on that side of the whole control,
        // shared by every item shown this way, rather than a new pane split off beside the target
        // pane as in WpfDocking.
        var position = side switch
        {
            Dock.Left => DockPosition.Left,
            Dock.Right => DockPosition.Right,
            Dock.Top => DockPosition.Top,
            _ => DockPosition.Bottom,
        };
        var pane = dockControl.GetPane(position);
        (isSizeForTarget ? targetPane : pane).SetSize(size);
        MoveTo(dockControl, pane, pane.Items.Count, position, showMethod, action);
    }

    /// <summary>Shows the item as a tab of the target pane at the given index.</summary>
    public void Show(DockPane targetPane, int index, DockItemShowMethod showMethod)
    {
        var dockControl = targetPane.DockControl;
        var target = targetPane.Items.FirstOrDefault();
        MoveTo(dockControl, targetPane, index, targetPane.Position, showMethod, new ShowAsTabbedAction
        {
            Target = target == null ? -1 : dockControl.DockItems.IndexOf(target),
            Index = index,
        });
    }

    /// <summary>Shows the item again where it is.</summary>
    public void Show(DockItemShowMethod showMethod)
    {
        if (_pane == null || DockControl == null)
        {
            throw new InvalidOperationException("The dock item has not been shown in a dock control.");
        }
        Apply(_pane, showMethod);
        RaiseStateChanged(StateChangeOf(showMethod), DockPosition, DockPosition, _showAction, showMethod);
    }

    /// <summary>Removes the item from its pane and its dock control.</summary>
    public void Close()
    {
        if (DockControl == null)
        {
            return;
        }
        var dockControl = DockControl;
        var oldPosition = DockPosition;
        var pane = _pane;
        pane?.Remove(this);
        _pane = null;
        dockControl.Unregister(this);
        DockPosition = DockPosition.Hidden;
        RaiseStateChanged(DockItemStateChangeMethod.Hide, oldPosition, DockPosition.Hidden, _showAction, null);
        DockControl = null;
        if (pane?.FloatingWindow != null && pane.Items.Count == 0 && pane.FloatingWindow.IsLoaded && !pane.FloatingWindow.IsClosing)
        {
            pane.FloatingWindow.Close();
        }
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);
        if (DockControl != null)
        {
            DockControl.ActiveItem = this;
        }
    }

    private void MoveTo(DockControl dockControl, DockPane pane, int index, DockPosition position, DockItemShowMethod showMethod, ShowAction action)
    {
        if (DockControl != null && !ReferenceEquals(DockControl, dockControl))
        {
            throw new InvalidOperationException("The dock item belongs to another dock control.");
        }
        var oldPosition = DockPosition;
        if (_pane != null && !ReferenceEquals(_pane, pane))
        {
            var oldPane = _pane;
            oldPane.Remove(this);
            if (oldPane.FloatingWindow != null && oldPane.Items.Count == 0 && !oldPane.FloatingWindow.IsClosing)
            {
                oldPane.FloatingWindow.Close();
            }
        }
        DockControl = dockControl;
        dockControl.Register(this);
        if (!ReferenceEquals(_pane, pane))
        {
            pane.Insert(index, this);
            _pane = pane;
        }
        DockPosition = position;
        action.Source = dockControl.DockItems.IndexOf(this);
        action.ShowMethod = showMethod;
        _showAction = action;
        Apply(pane, showMethod);
        RaiseStateChanged(StateChangeOf(showMethod), oldPosition, position, action, showMethod);
    }

    private void Apply(DockPane pane, DockItemShowMethod showMethod)
    {
        switch (showMethod)
        {
            case DockItemShowMethod.Hide:
                break;
            case DockItemShowMethod.Activate:
                pane.Select(this);
                pane.FloatingWindow?.Activate();
                if (DockControl != null)
                {
                    DockControl.ActiveItem = this;
                }
                break;
            default:
                pane.Select(this);
                break;
        }
    }

    private static DockItemStateChangeMethod StateChangeOf(DockItemShowMethod showMethod) => showMethod switch
    {
        DockItemShowMethod.Hide => DockItemStateChangeMethod.Hide,
        DockItemShowMethod.ExcludeFrom => DockItemStateChangeMethod.ExcludeFrom,
        _ => DockItemStateChangeMethod.Show,
    };

    private void RaiseStateChanged(DockItemStateChangeMethod method, DockPosition oldPosition, DockPosition newPosition, ShowAction? action, DockItemShowMethod? showMethod)
    {
        var args = new DockItemStateEventArgs(this, method, oldPosition, newPosition, action, showMethod);
        StateChanged?.Invoke(this, args);
        (DockControl)?.RaiseDockItemStateChanged(args);
    }
}
