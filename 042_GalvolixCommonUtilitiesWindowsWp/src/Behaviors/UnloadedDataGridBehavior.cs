/*
 * Runs a bound command with the DataGrid's Columns collection whenever the grid raises Unloaded,
 * the counterpart of LoadedDataGridBehavior, which passes the same collection on Loaded.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;

  public class UnloadedDataGridBehavior : Behavior<DataGrid>
  {
    #region Attached Properties

    /// <summary>
    /// Registered under the CLR property name DataGridUnloadedCommand rather than the field's name.
    /// </summary>
    public static readonly DependencyProperty UnloadedCommandProperty =
      DependencyProperty.Register(
        nameof(DataGridUnloadedCommand),
        typeof(IRelayCommand),
        typeof(UnloadedDataGridBehavior));

    #endregion

    #region Properties

    public IRelayCommand? DataGridUnloadedCommand
    {
      get => (IRelayCommand?)GetValue(UnloadedCommandProperty);
      set => SetValue(UnloadedCommandProperty, value);
    }

    #endregion

    #region Overrides

    protected override void OnAttached()
    {
      AssociatedObject.Unloaded += OnUnloaded;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.Unloaded -= OnUnloaded;
    }

    #endregion


    /// <summary>
    /// Unloaded can be raised each time the grid leaves the visual tree, so the command may run
    /// more than once. A missing command does nothing, CanExecute gates the run, and exceptions are
    /// swallowed without logging.
    /// </summary>
    private void OnUnloaded(object? sender, EventArgs e)
    {
      if (DataGridUnloadedCommand is null)
      {
        return;
      }

      try
      {
        if (DataGridUnloadedCommand.CanExecute(AssociatedObject.Columns))
        {
          DataGridUnloadedCommand.Execute(
            AssociatedObject.Columns);
        }
      }
      catch
      {
      }
    }
  }
