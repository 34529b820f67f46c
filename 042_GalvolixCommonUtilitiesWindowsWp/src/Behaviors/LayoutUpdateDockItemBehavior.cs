/*
 * Reports the screen position of the floating window holding a dock item by running a bound
 * command with that window's top-left corner after each layout pass of the item. Only items whose
 * view model has a ShowAsFloating show action are reported. The item is found by view model Id
 * among the active items of every floating window's panes. AddDockItemPanel in
 * DockItemsCollectionBindingBehaviorBase attaches this behavior for panel view models.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using CommunityToolkit.Mvvm.Input;
using DevZest.Windows.Docking;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using Galvolix.Logging;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;

  public class LayoutUpdateDockItemBehavior : Behavior<DockItem>
  {
    #region Attached Properties

    public static readonly DependencyProperty UpdateLayoutCommandProperty =
      DependencyProperty.Register(
        nameof(UpdateLayoutCommand),
        typeof(IRelayCommand),
        typeof(LayoutUpdateDockItemBehavior));

    #endregion

    #region Properties

    public IRelayCommand? UpdateLayoutCommand
    {
      get => (IRelayCommand?)GetValue(UpdateLayoutCommandProperty);
      set => SetValue(UpdateLayoutCommandProperty, value);
    }

    #endregion

    #region Overrides

    protected override void OnAttached()
    {
      AssociatedObject.LayoutUpdated += OnLayoutUpdated;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.LayoutUpdated -= OnLayoutUpdated;
    }

    #endregion


    /// <summary>
    /// The check uses the show action stored on the view model, not the item's current position.
    /// Every match runs the command, so an Id found in two panes is reported twice.
    /// </summary>
    private void OnLayoutUpdated(object? sender, EventArgs e)
    {
      if (UpdateLayoutCommand is null
          || AssociatedObject.DockControl is null
          || AssociatedObject.DockControl.FloatingWindows is null)
      {
        return;
      }

      // AssociatedObject is a DockItem; get its DataContext and find matching item
      var ourViewModel = ((FrameworkElement)AssociatedObject).DataContext as IDockItemViewModel;
      if (ourViewModel is not null)
      {
        if (ourViewModel.ShowAction.Type != ShowActionType.ShowAsFloating)
        {
          return;
        }

        // Look for a DockItem with the same DataContext (view-model) in all floating windows/panes
        foreach (var fw in AssociatedObject.DockControl.FloatingWindows)
        {
          foreach (var pane in fw.Panes)
          {
            foreach (var item in pane.ActiveItems)
            {
              if (item.DataContext is IDockItemViewModel viewModel
                  && viewModel.Id == ourViewModel.Id)
              {
                // X is the window's Left and Y is its Top: a window at Left 200, Top 150 yields
                // (200, 150).
                var newRect = new Point(fw.Left, fw.Top);

                if (UpdateLayoutCommand.CanExecute(newRect))
                {
                  UpdateLayoutCommand.Execute(newRect);
                }
              }
            }
          }
        }
      }
    }
  }
