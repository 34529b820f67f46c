/*
 * Turns a mouse press on a ListView row into a command call that carries the row's log view model
 * and the click's modifiers. PreviewMouseDown is hooked while the behavior is attached. The
 * handler finds the row under the pointer and reads the button and the Ctrl and Shift keys. It
 * passes them in a LogClickedEventArgs to LogClickedCommand if the command can execute. The event
 * is not marked handled, so the ListView still processes the press.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Xaml.Behaviors;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Behaviors;

public class LogClickedBehavior : Behavior<ListView>
{
    public static readonly DependencyProperty LogClickedCommandProperty = DependencyProperty.Register("LogClickedCommand", typeof(IRelayCommand), typeof(LogClickedBehavior));

    public IRelayCommand LogClickedCommand
    {
        get { return (IRelayCommand)GetValue(LogClickedCommandProperty); }
        set { SetValue(LogClickedCommandProperty, value); }
    }

    protected override void OnAttached()
    {
        AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PreviewMouseDown -= AssociatedObject_PreviewMouseDown;
    }

    private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not ListView)
        {
            return;
        }

        // Presses on headers, empty space or rows whose data is not a LogItemViewModel end here
        // without a command.
        if (!TryGetClickedLog(e, out var log))
        {
            return;
        }

        var rightClicked = e.ChangedButton == MouseButton.Right;
        var ctrlPressed = (Keyboard.Modifiers & ModifierKeys.Control) > 0;
        var shiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) > 0;

        ExecuteCommand(new LogClickedEventArgs(log!, rightClicked, shiftPressed, ctrlPressed));
    }

    private static bool TryGetClickedLog(MouseButtonEventArgs e, [NotNullWhen(true)] out LogItemViewModel? clickedLog)
    {
        clickedLog = null;
        var parentObj = (DependencyObject)e.OriginalSource;
        // Climbs from the element actually hit, such as a text element inside a cell, up the
        // visual tree until it reaches a ListViewItem or the root.
        while (parentObj != null && parentObj is not ListViewItem)
        {
            parentObj = VisualTreeHelper.GetParent(parentObj);
        }

        if (parentObj is ListViewItem)
        {
            if (((FrameworkElement)parentObj).DataContext is LogItemViewModel log)
            {
                clickedLog = log;
            }
        }

        return clickedLog != null;
    }

    private void ExecuteCommand(LogClickedEventArgs e)
    {
        if (LogClickedCommand.CanExecute(e))
        {
            LogClickedCommand.Execute(e);
        }
    }
}
