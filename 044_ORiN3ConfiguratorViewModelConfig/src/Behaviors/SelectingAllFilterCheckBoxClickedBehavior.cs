/*
 * Makes a three-state select-all CheckBox cycle only between checked and unchecked, and reports
 * each press to a command. On any mouse press the handler sets the new IsChecked itself. It then
 * hands the raw mouse event to the command if the command can execute, and marks the event
 * handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Behaviors;

public class SelectingAllFilterCheckBoxClickedBehavior : Behavior<CheckBox>
{
    public static readonly DependencyProperty SelectingAllFilterCheckBoxClickedCommandProperty = DependencyProperty.Register("SelectingAllFilterCheckBoxClickedCommand", typeof(IRelayCommand), typeof(SelectingAllFilterCheckBoxClickedBehavior));

    public IRelayCommand SelectingAllFilterCheckBoxClickedCommand
    {
        get { return (IRelayCommand)GetValue(SelectingAllFilterCheckBoxClickedCommandProperty); }
        set { SetValue(SelectingAllFilterCheckBoxClickedCommandProperty, value); }
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.PreviewMouseDown += OnPreviewMouseDown;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        AssociatedObject.PreviewMouseDown -= OnPreviewMouseDown;
    }

    private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Indeterminate and unchecked both become checked, and checked becomes unchecked, so a
        // press never leaves the box indeterminate.
        if (AssociatedObject.IsChecked == null)
        {
            AssociatedObject.IsChecked = true;
        }
        else if (AssociatedObject.IsChecked == true)
        {
            AssociatedObject.IsChecked = false;
        }
        else if (AssociatedObject.IsChecked == false)
        {
            AssociatedObject.IsChecked = true;
        }

        ExecuteCommand(e);

        // Handling the preview event keeps the CheckBox from applying its own toggle on top of the
        // state set above.
        e.Handled = true;
    }

    private void ExecuteCommand(MouseButtonEventArgs e)
    {
        if (SelectingAllFilterCheckBoxClickedCommand.CanExecute(e))
        {
            SelectingAllFilterCheckBoxClickedCommand.Execute(e);
        }
    }
}
