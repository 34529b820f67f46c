/*
 * Runs a bound command with the DataGrid's Columns collection each time the grid raises
 * LayoutUpdated, subscribing on attach and unsubscribing on detach.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Binding = System.Windows.Data.Binding;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;

  public class LayoutUpdateDataGridBehavior : Behavior<DataGrid>
  {
    #region Attached Properties

    /// <summary>
    /// Registered under the CLR property name DataGridLayoutUpdateCommand rather than the field's
    /// name.
    /// </summary>
    public static readonly DependencyProperty LayoutUpdateCommandProperty =
      DependencyProperty.Register(
        nameof(DataGridLayoutUpdateCommand),
        typeof(IRelayCommand),
        typeof(LayoutUpdateDataGridBehavior));

    #endregion

    #region Properties

    public IRelayCommand? DataGridLayoutUpdateCommand
    {
      get => (IRelayCommand?)GetValue(LayoutUpdateCommandProperty);
      set => SetValue(LayoutUpdateCommandProperty, value);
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
    /// LayoutUpdated fires after every layout pass, so the command can run many times. CanExecute
    /// gates each run, and any exception is swallowed without logging.
    /// </summary>
    private void OnLayoutUpdated(object? sender, EventArgs e)
    {
      if (DataGridLayoutUpdateCommand is null)
      {
        return;
      }

      try
      {
        if (DataGridLayoutUpdateCommand.CanExecute(AssociatedObject.Columns))
        {
          DataGridLayoutUpdateCommand.Execute(
            AssociatedObject.Columns);
        }
      }
      catch
      {
      }
    }
  }
