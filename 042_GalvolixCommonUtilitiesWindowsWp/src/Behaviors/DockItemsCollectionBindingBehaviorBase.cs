/*
 * Keeps a DockControl's dock items in step with a bound collection of dock item view models, in
 * both directions. Adding a view model to the collection has the derived class build a DockItem,
 * which is wired to that view model and shown as docked, floating, side pane or tab according to
 * its show action. Removing a view model closes the item whose DataContext is that same instance.
 * Control events copy the active item, selection state, floating group and dock state changes back
 * into the view models, while SelectedItem and DockTreeZOrder changes are pushed onto the control.
 * Each DockItem's DataContext is the link both directions use to map an item to its view model.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Screen;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;
using Galvolix.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using DevZest.Windows.Docking;
using Microsoft.Xaml.Behaviors;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;

/// <summary>
/// Represents a base class for behaviors that bind to a DockControl and its collection of DockItems.
/// </summary>
/// <remarks>This class provides properties for binding a collection of <see cref="IDockItemViewModel"/>, the
/// selected dock item, and the Z-order of dock nodes. It overrides <see cref="Behavior{T}.OnAttached"/> and <see
/// cref="Behavior{T}.OnDetaching"/> to handle changes in the DockControl.</remarks>
public abstract class DockItemsCollectionBindingBehaviorBase : Behavior<DockControl>
{
  #region Dependency Properties

  /// <summary>
  /// Binds two-way by default, so a XAML binding writes back to its source without naming a mode.
  /// OnAttached subscribes to whichever collection instance this property holds at that moment.
  /// </summary>
  public static readonly DependencyProperty DockItemsProperty =
      DependencyProperty.Register(
          nameof(DockItemViewModels),
          typeof(ObservableCollection<IDockItemViewModel>),
          typeof(DockItemsCollectionBindingBehaviorBase),
          new FrameworkPropertyMetadata(
              new ObservableCollection<IDockItemViewModel>(),
              FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


  /// <summary>
  /// Setting this property runs OnSelectedItemChanged, which shows and focuses the dock item for
  /// the new view model.
  /// </summary>
  public static readonly DependencyProperty SelectedItemProperty =
      DependencyProperty.Register(
          nameof(SelectedItem),
          typeof(IDockItemViewModel),
          typeof(DockItemsCollectionBindingBehaviorBase),
          new FrameworkPropertyMetadata(
              null,
              OnSelectedItemChanged));

  /// <summary>
  /// Changes are copied onto the control's own DockTreeZOrder by OnDockTreeZOrderChanged; nothing
  /// copies the control's value back.
  /// </summary>
  public static readonly DependencyProperty DockTreeZOrderProperty =
      DependencyProperty.Register(
          nameof(DockTreeZOrder),
          typeof(DockTreeZOrder),
          typeof(DockItemsCollectionBindingBehaviorBase),
          new FrameworkPropertyMetadata(
              default(DockTreeZOrder),
              OnDockTreeZOrderChanged));

  public abstract ObservableCollection<IDockItemViewModel> DockItemViewModels { get; set; }

  public abstract IDockItemViewModel? SelectedItem { get; set; }

  public abstract DockTreeZOrder DockTreeZOrder { get; set; }

  #endregion

  #region Protected Methods

  /// <summary>
  /// Returning null skips the view model, so AddDockItemPanel neither wires nor shows anything for
  /// it.
  /// </summary>
  protected abstract DockItem? CreateDockItem(IDockItemViewModel dockItemViewModel);

  #endregion

  #region Behavior Lifecycle

  /// <summary>
  /// Each subscription made here is removed in OnDetaching. The collection handler builds and
  /// closes dock items, and the two control handlers feed state back to the view models.
  /// </summary>
  protected override void OnAttached()
  {
    DockItemViewModels.CollectionChanged += OnCollectionChanged;
    AssociatedObject.ActiveItemChanged += OnActiveItemChanged;
    AssociatedObject.DockItemStateChanged += OnDockItemStateChanged;
  }

  protected override void OnDetaching()
  {
    DockItemViewModels.CollectionChanged -= OnCollectionChanged;
    AssociatedObject.ActiveItemChanged -= OnActiveItemChanged;
    AssociatedObject.DockItemStateChanged -= OnDockItemStateChanged;
  }

  #endregion

  #region DockItems Collection Change Handling

  /// <summary>
  /// Only Add and Remove are handled, so Replace, Move and Reset actions change no dock items.
  /// Entries are processed in order, and entries that are not IDockItemViewModel are skipped.
  /// </summary>
  private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
  {
    if (e.Action == NotifyCollectionChangedAction.Add)
    {
      if (e.NewItems != null)
      {
        foreach (var item in e.NewItems)
        {
          if (item is IDockItemViewModel panelViewModel)
          {
            AddDockItemPanel(panelViewModel);
          }
        }
      }
    }
    else if (e.Action == NotifyCollectionChangedAction.Remove)
    {
      if (e.OldItems is not null)
      {
        foreach (var item in e.OldItems)
        {
          if (item is IDockItemViewModel dockItemViewModel)
          {
            RemoveDockItemPanel(dockItemViewModel);
          }
        }
      }
    }
  }

  #endregion

  #region DockItem Creation and Management

  /// <summary>
  /// DataContext is set before the item is shown because ShowDockItem's failure path,
  /// RemoveDockItemPanel and the state handlers all find the view model through it.
  /// </summary>
  private void AddDockItemPanel(IDockItemViewModel dockItemPanelViewModel)
  {
    var dockItem = CreateDockItem(dockItemPanelViewModel);

    if (dockItem != null)
    {
      dockItem.DataContext = dockItemPanelViewModel;
      // The command-forwarding behaviors are attached only for DockItemPanelViewModelBase view
      // models; other IDockItemViewModel implementations get a plain item.
      if (dockItemPanelViewModel is DockItemPanelViewModelBase panelViewModel)
      {
        // Closing, resizing and moving the panel reach its view model.
        var behaviors = Interaction.GetBehaviors(dockItem);
        behaviors.Add(new ClosePanelBehavior { CloseCommand = panelViewModel.ClosePanelCommand });
        behaviors.Add(new ChangeSizeDockItemBehavior { ChangeSizeCommand = panelViewModel.ChangeSizeCommand });
        behaviors.Add(new LayoutUpdateDockItemBehavior { UpdateLayoutCommand = panelViewModel.UpdateLayoutCommand });
      }

      // The position and show action conversions also run inside this try, so a failed conversion
      // is logged and the item is left unshown.
      try
      {
        ShowDockItem(dockItem, dockItemPanelViewModel.MainDockPosition.ToDockPosition(),
          dockItemPanelViewModel.ShowAction.ToShowAction(), dockItemPanelViewModel.TargetId.ToString());
      }
      catch (Exception ex)
      {
        GalvolixLogger.LogError(ex, "Failed to focus on DockItem.");
      }
    }
  }

  /// <summary>
  /// The four show action checks are independent ifs, so an action of none of these types shows
  /// nothing, yet focus is still attempted. If showing throws, the item is not focused, and its
  /// view model is removed through the control's DockControlPanelViewModelBase when both
  /// DataContexts have the expected types.
  /// </summary>
  private void ShowDockItem(DockItem dockItem, DockPosition dockPosition, ShowAction showAction, string targetId)
  {
    if (dockItem is not null)
    {
      try
      {
        if (showAction is ShowAsDockPositionAction showAsDockPositionAction)
        {
          dockItem.Show(AssociatedObject, dockPosition, showAsDockPositionAction.ShowMethod);
        }

        if (showAction is ShowAsFloatingAction showAsFloatingAction)
        {
          // Bounds are checked in whole pixels; see IsScreenArea.
          if (IsScreenArea(showAsFloatingAction.Top, showAsFloatingAction.Left, showAsFloatingAction.Height, showAsFloatingAction.Width))
          {
            var rect = new Rect(showAsFloatingAction.Left, showAsFloatingAction.Top, showAsFloatingAction.Width,
              showAsFloatingAction.Height);
            dockItem.Show(AssociatedObject, rect, showAsFloatingAction.ShowMethod);
          }
          else
          {
            // A floating position off every screen is shown floating at the control's default
            // position instead.
            dockItem.Show(AssociatedObject, DockPosition.Float, showAsFloatingAction.ShowMethod);
            GalvolixLogger.LogWarning("The default display position is used because it is out of the displayable range.");
          }
        }

        if (showAction is ShowAsSidePaneAction showAsSidePaneAction)
        {
          // The target pane is the one holding the item whose view model Id matches targetId, with
          // the fallback described at GetDockPane.
          dockItem.Show(
            GetDockPane(targetId),
            showAsSidePaneAction.IsAutoHide,
            showAsSidePaneAction.Side,
            showAsSidePaneAction.Size,
            showAsSidePaneAction.IsSizeForTarget,
            showAsSidePaneAction.ShowMethod);
        }

        if (showAction is ShowAsTabbedAction showAsTabbedAction)
        {
          var dockPane = GetDockPane(targetId);

          // An index past the end becomes an append. With 3 items and Index 5, the item goes in at
          // 3. An Index equal to Count takes the else branch and also appends.
          if (dockPane.Items.Count < showAsTabbedAction.Index)
          {
            dockItem.Show(dockPane, dockPane.Items.Count, showAsTabbedAction.ShowMethod);
          }
          else
          {
            dockItem.Show(dockPane, showAsTabbedAction.Index, showAsTabbedAction.ShowMethod);
          }
        }
      }
      catch (Exception ex)
      {
        GalvolixLogger.LogError(ex, "Failed to display DockItem.");

        // Without a DockControlPanelViewModelBase on the control or a view model on the item, the
        // failure is only logged.
        if (AssociatedObject.DataContext is not DockControlPanelViewModelBase dockControlPanelViewModelBase)
        {
          return;
        }

        if (dockItem.DataContext is not IDockItemViewModel dockItemViewModel)
        {
          return;
        }

        dockControlPanelViewModelBase.RemoveDockItemViewModel(dockItemViewModel);

        return;
      }

      try
      {
        dockItem.Focus();
      }
      catch (Exception ex)
      {
        GalvolixLogger.LogError(ex, "Focus on DockItem failed.");
      }
    }
  }

  /// <summary>
  /// Dispatcher.Invoke runs the lookup synchronously on the behavior's dispatcher thread, so a
  /// Remove raised from another thread still touches the control on its own thread. Matching is by
  /// reference, not by Id, and only the first matching item is closed. A close failure is logged
  /// and the search stops.
  /// </summary>
  private void RemoveDockItemPanel(IDockItemViewModel viewModel)
  {
    Dispatcher.Invoke(() =>
    {
      var vm = viewModel;
      foreach (var dockItem in AssociatedObject.DockItems)
      {
        if (dockItem.DataContext is IDockItemViewModel target && ReferenceEquals(target, vm))
        {
          try
          {
            dockItem.Close();
            break;
          }
          catch (Exception ex)
          {
            GalvolixLogger.LogError(ex, "Failed to close DockItem.");
            break;
          }
        }
      }
    });
  }

  /// <summary>
  /// Panes are scanned in order, and the first pane with an item whose view model Id string equals
  /// targetId wins. With no match, the first pane of the first floating window is returned. If
  /// there is no floating window, First throws, which sends ShowDockItem to its catch path and
  /// removes the view model.
  /// </summary>
  private DockPane GetDockPane(string targetId)
  {
    foreach (var dockPane in AssociatedObject.Panes)
    {
      foreach (var dockItem in dockPane.Items)
      {
        if ((dockItem.DataContext as IDockItemViewModel)!.Id.ToString() == targetId)
        {
          return dockPane;
        }
      }
    }

    return AssociatedObject.FloatingWindows.First().Panes[0];
  }

  /// <summary>
  /// The double values are cast to int, which truncates toward zero: Left 10.7 and Width 300.9
  /// become 10 and 300. The Rectangle takes x, y, width, height, so left and top swap order
  /// relative to this method's parameters.
  /// </summary>
  private static bool IsScreenArea(double top, double left, double height, double width)
  {
    return ScreenBoundsValidator.IsWindowWithinScreenBounds(
      new Rectangle((int)left, (int)top, (int)width, (int)height));
  }

  #endregion

  #region Dependency Property Change Handlers

  /// <summary>
  /// Nothing happens when the value is unchanged, is not an IDockItemViewModel (null included), or
  /// the control has no items. The matching item is shown and focused only when it is not already
  /// active. ExcludeFrom is also stored on the view model, the same method value that
  /// OnDockItemStateChanged skips.
  /// </summary>
  private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    if (d is not DockItemsCollectionBindingBehaviorBase behavior || e.NewValue == e.OldValue ||
      e.NewValue is not IDockItemViewModel selectedItem ||
      behavior.AssociatedObject.DockItems == null)
    {
      return;
    }

    foreach (var dockItem in behavior.AssociatedObject.DockItems)
    {
      if (dockItem.DataContext == selectedItem)
      {
        if (behavior.AssociatedObject.ActiveItem == null || !ReferenceEquals(selectedItem, ((FrameworkElement)behavior.AssociatedObject.ActiveItem).DataContext))
        {
          dockItem.Show(DockItemShowMethod.ExcludeFrom);
          selectedItem.ShowMethod = DockItemShowMethodType.ExcludeFrom;
          dockItem.Focus();
          return;
        }
      }
    }
  }


  /// <summary>
  /// Copies the new value onto the control; unchanged values and values that are not a
  /// DockTreeZOrder are ignored.
  /// </summary>
  private static void OnDockTreeZOrderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    if (d is not DockItemsCollectionBindingBehaviorBase behavior || e.NewValue == e.OldValue ||
      e.NewValue is not DockTreeZOrder docktreeZOrder)
    {
      return;
    }

    behavior.AssociatedObject.DockTreeZOrder = docktreeZOrder;
  }


  #endregion

  #region DockItem State Change Handling

  /// <summary>
  /// Mirrors the control's active item into SelectedDockItemViewModel on the control's
  /// DockControlPanelViewModelBase. Items without a view model DataContext are ignored, and any
  /// exception is swallowed.
  /// </summary>
  private void OnActiveItemChanged(object? sender, EventArgs e)
  {
    if (AssociatedObject.ActiveItem == null)
    {
      return;
    }

    try
    {
      if (AssociatedObject.ActiveItem.DataContext is not IDockItemViewModel activeItem)
      {
        return;
      }

      if (AssociatedObject.DataContext is not DockControlPanelViewModelBase dockControlPanelViewModelBase)
      {
        return;
      }

      dockControlPanelViewModelBase.SelectedDockItemViewModel = activeItem;
    }
    catch
    {
    }
  }

  /// <summary>
  /// Selection state is refreshed first, and its failures are swallowed so that the dock state
  /// command still runs. For a move to Float, the floating group number is set before the command
  /// executes, so the view model already holds it when the command runs.
  /// </summary>
  private void OnDockItemStateChanged(object? sender, DockItemStateEventArgs e)
  {
    if (e.StateChangeMethod == DockItemStateChangeMethod.ExcludeFrom)
    {
      return;
    }

    try
    {
      UpdateSelectedType();
    }
    catch
    {
    }

    if (e.DockItem.DataContext is DockItemPanelViewModelBase dockItemPanelViewModel &&
        dockItemPanelViewModel.DockStateChangedCommand.CanExecute(e))
    {
      if (e.NewDockPosition == DockPosition.Float)
      {
        UpdateFloatingGroupNo(e.DockItem);
      }
      dockItemPanelViewModel.DockStateChangedCommand.Execute(e);
    }
  }

  /// <summary>
  /// Works in two passes: every item gets IsSelected or NotSelected from the control, then the
  /// active item is overwritten with Active. For example, two selected tabs in different panes, one
  /// of them active, end as Active and IsSelected.
  /// </summary>
  private void UpdateSelectedType()
  {
    foreach (var dockItem in AssociatedObject.DockItems)
    {
      if (dockItem.DataContext is IDockItemViewModel viewModel)
      {
        viewModel.SelectedType = dockItem.IsSelected
          ? SelectedType.IsSelected
          : SelectedType.NotSelected;
      }
    }

    if (AssociatedObject.ActiveItem is null)
    {
      return;
    }

    if (AssociatedObject.ActiveItem.DataContext is IDockItemViewModel vm)
    {
      vm.SelectedType = SelectedType.Active;
    }
  }

  /// <summary>
  /// The group number is the index, within FloatingWindows, of the window whose visible panes list
  /// the item as active; an item in the second window gets 1. If no window matches, the number is
  /// left unchanged. If several match, the last one set wins.
  /// </summary>
  private void UpdateFloatingGroupNo(DockItem dockItem)
  {
    if (dockItem.DataContext is not DockItemPanelViewModelBase dockItemPanelViewModelBase)
    {
      return;
    }

    for (int i = 0; i < AssociatedObject.FloatingWindows.Count; i++)
    {
      for (int j = 0; j < AssociatedObject.FloatingWindows[i].VisiblePanes.Count; j++)
      {
        if (AssociatedObject.FloatingWindows[i].VisiblePanes[j].ActiveItems.Contains(dockItem))
        {
          dockItemPanelViewModelBase.SetFloatingGroupNo(i);
        }
      }
    }
  }

  #endregion
}
