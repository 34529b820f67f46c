/*
 * Runs a bound command with the DataGrid's Columns collection whenever the grid raises Loaded,
 * subscribing on attach and unsubscribing on detach.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;

  public class LoadedDataGridBehavior : Behavior<DataGrid>
  {
    #region Attached Properties

    /// <summary>
    /// Registered under the CLR property name DataGridLoadedCommand rather than the field's name.
    /// </summary>
    public static readonly DependencyProperty LoadedCommandProperty =
      DependencyProperty.Register(
        nameof(DataGridLoadedCommand),
        typeof(IRelayCommand),
        typeof(LoadedDataGridBehavior));

    #endregion

    #region Properties

    public IRelayCommand? DataGridLoadedCommand
    {
      get => (IRelayCommand?)GetValue(LoadedCommandProperty);
      set => SetValue(LoadedCommandProperty, value);
    }

    #endregion

    #region Overrides

    protected override void OnAttached()
    {
      AssociatedObject.Loaded += OnLoaded;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.Loaded -= OnLoaded;
    }

    #endregion


    /// <summary>
    /// Loaded can be raised again when the grid re-enters the visual tree, so the command may run
    /// more than once. With no command nothing happens, and exceptions are swallowed without
    /// logging.
    /// </summary>
    private void OnLoaded(object? sender, EventArgs e)
    {
      if (DataGridLoadedCommand is null)
      {
        return;
      }

      try
      {
        if (DataGridLoadedCommand.CanExecute(AssociatedObject.Columns))
        {
          DataGridLoadedCommand.Execute(
            AssociatedObject.Columns);
        }
      }
      catch
      {
      }
    }
  }
