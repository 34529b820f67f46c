/*
 * Recomputes and reports a docked item's size whenever the item's SizeChanged event fires, passing
 * the result to a bound command. On load it records the item's on-screen top-left corner. On each
 * size change it first checks that the command and DockControl exist, then, on the application
 * dispatcher, branches on the view model's ShowAction type. A floating item reports the size of
 * the floating window that holds it. A side item reports its own size plus the sizes of the items
 * chained to it, and only when its screen origin differs from the recorded one.
 */
using CommunityToolkit.Mvvm.Input;
using DevZest.Windows.Docking;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;

/// <summary>
/// Dockアイテムのサイズ変更時に、情報更新を実施するためのビヘイビア
/// </summary>
public class ChangeSizeDockItemBehavior : Behavior<DockItem> {
    /// <summary>
    /// Backs ChangeSizeCommand so it can be bound from XAML; while it is null, OnSizeChanged
    /// returns before doing any work.
    /// </summary>
    public static readonly DependencyProperty ChangeSizeCommandProperty =
        DependencyProperty.Register("ChangeSizeCommand", typeof(IRelayCommand), typeof(ChangeSizeDockItemBehavior));

    /// <summary>
    /// Screen coordinates of the item's top-left corner; OnLoaded is the only place that writes it,
    /// and ExecuteCommand compares against it.
    /// </summary>
    private Point _oldPoint;

    /// <summary>
    /// サイズ変更時に実行するコマンド
    /// </summary>
    public IRelayCommand? ChangeSizeCommand {
        get => (IRelayCommand?)GetValue(ChangeSizeCommandProperty);
        set => SetValue(ChangeSizeCommandProperty, value);
    }

    protected override void OnAttached() {
        AssociatedObject.Loaded += OnLoaded;
        AssociatedObject.SizeChanged += OnSizeChanged;
    }

    /// <summary>
    /// Removes exactly the handlers added in OnAttached, so a detached behavior no longer reacts to
    /// the item.
    /// </summary>
    protected override void OnDetaching() {
        AssociatedObject.Loaded -= OnLoaded;
        AssociatedObject.SizeChanged -= OnSizeChanged;
    }

    /// <summary>
    /// The visibility check matters because PointToScreen throws when the element is not connected
    /// to a presentation source; a hidden item leaves _oldPoint at its default (0,0).
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e) {
        if (!AssociatedObject.IsVisible) {
            return;
        }

        _oldPoint = AssociatedObject.PointToScreen(new Point(0, 0));
    }

    private void OnSizeChanged(object sender, SizeChangedEventArgs e) {
        if (ChangeSizeCommand == null) {
            return;
        }

        if (AssociatedObject.DockControl == null) {
            return;
        }

        // Dispatcher.Invoke runs the lambda synchronously on the UI thread, so the switch below
        // finishes before OnSizeChanged returns.
        Application.Current.Dispatcher.Invoke(() => {
            if (AssociatedObject.DataContext is not IDockItemViewModel viewModel) {
                return;
            }

            // Only Floating and Side are handled; every other ShowActionType, such as Tabbed or
            // Position, sends nothing.
            switch (viewModel.ShowAction.Type) {
                case ShowActionType.Floating:
                    ChangeFloatingSize(viewModel.Id);

                    break;

                case ShowActionType.Side:
                    ExecuteCommand(e);

                    break;
            }
        });
    }

    /// <summary>
    /// Walks every pane of every floating window and matches active items by view-model Id; the
    /// reported size is the whole window's Width and Height, and the command runs once per matching
    /// active item found.
    /// </summary>
    private void ChangeFloatingSize(Guid id) {
        foreach (var floatingWindow in AssociatedObject.DockControl.FloatingWindows) {
            foreach (var pane in floatingWindow.Panes) {
                foreach (var item in pane.ActiveItems) {
                    if (item.DataContext is not IDockItemViewModel viewModel) {
                        continue;
                    }

                    if (viewModel.Id != id) {
                        continue;
                    }

                    var totalSize = new Size(floatingWindow.Width, floatingWindow.Height);
                    ExecuteCommand(totalSize);
                }
            }
        }
    }

    /// <summary>
    /// The null-forgiving operator relies on OnSizeChanged having already returned when
    /// ChangeSizeCommand is null.
    /// </summary>
    private void ExecuteCommand(Size size) {
        if (ChangeSizeCommand!.CanExecute(size)) {
            ChangeSizeCommand.Execute(size);
        }
    }

    /// <summary>
    /// Three cases skip the command: the item is invisible, the item's screen origin is unchanged
    /// since load, or the DockControl has no DockItems. For example, an item loaded at (100,50) and
    /// resized while still at (100,50) sends nothing.
    /// </summary>
    private void ExecuteCommand(SizeChangedEventArgs e) {
        if (!AssociatedObject.IsVisible) {
            return;
        }

        var newPoint = AssociatedObject.PointToScreen(new Point(0, 0));

        if (_oldPoint == newPoint) {
            return;
        }

        if (AssociatedObject.DockControl.DockItems == null) {
            return;
        }

        var totalSize = GetTotalSize(AssociatedObject.DockControl.DockItems.ToArray());
        if (ChangeSizeCommand!.CanExecute(totalSize)) {
            ChangeSizeCommand.Execute(totalSize);
        }
    }

    private Size GetTotalSize(DockItem[] dockItems) {
        return new Size(GetTotalWidth(dockItems, AssociatedObject, AssociatedObject.ActualWidth),
            GetTotalHeight(dockItems, AssociatedObject, AssociatedObject.ActualHeight));
    }

    /// <summary>
    /// Recursive sum of widths. It starts from the source's width and adds, for each Left/Right
    /// item whose TargetId equals the source's Id, that item's own recursive total. Example: A is
    /// 200 wide; B (Left, targets A) is 150; C (Right, targets B) is 100. The result is 200 + (150
    /// + 100) = 450.
    /// </summary>
    private static double GetTotalWidth(DockItem[] dockItems, DockItem? source, double width) {
        var items = dockItems.Where(x => IsTargetPanel(x, source!) && IsLeftOrRight(x));
        if (!items.Any()) {
            return width;
        }

        foreach (var item in items) {
            width += GetTotalWidth(dockItems, item, item.ActualWidth);
        }

        return width;
    }

    /// <summary>
    /// Same recursion as GetTotalWidth, but over Top/Bottom items and ActualHeight.
    /// </summary>
    private static double GetTotalHeight(DockItem[] dockItems, DockItem source, double height) {
        var items = dockItems.Where(x => IsTargetPanel(x, source) && IsTopOrBottom(x));
        if (!items.Any()) {
            return height;
        }

        foreach (var item in items) {
            height += GetTotalHeight(dockItems, item, item.ActualHeight);
        }

        return height;
    }

    /// <summary>
    /// As called above, the first argument is the candidate and the second the current item. The
    /// result is true only when both DataContexts are IDockItemViewModel and the candidate's
    /// TargetId equals the current item's Id.
    /// </summary>
    private static bool IsTargetPanel(DockItem source, DockItem target) {
        if (target.DataContext is not IDockItemViewModel targetViewModel) {
            return false;
        }

        if (source.DataContext is not IDockItemViewModel sourceViewModel) {
            return false;
        }

        if (targetViewModel.Id == sourceViewModel.TargetId) {
            return true;
        }

        return false;
    }

    private static bool IsTopOrBottom(DockItem dockItem) {
        if (dockItem.DataContext is not IDockItemViewModel itemViewModel) {
            return false;
        }

        if (itemViewModel.ShowAction.Side == DockType.Top || itemViewModel.ShowAction.Side == DockType.Bottom) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false for items whose DataContext is not an IDockItemViewModel, so such items never
    /// count toward the width.
    /// </summary>
    private static bool IsLeftOrRight(DockItem dockItem) {
        if (dockItem.DataContext is not IDockItemViewModel itemViewModel) {
            return false;
        }

        if (itemViewModel.ShowAction.Side == DockType.Left || itemViewModel.ShowAction.Side == DockType.Right) {
            return true;
        }

        return false;
    }
}
