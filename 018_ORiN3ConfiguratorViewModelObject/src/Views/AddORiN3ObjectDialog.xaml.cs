using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.Views;

public partial class AddORiN3ObjectDialog : UserControl
{
    public AddORiN3ObjectDialog()
    {
        // Set before InitializeComponent so bindings resolve against the view model from the first
        // layout pass. GetService returns null if the view model was never added to the container.
        DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<AddORiN3ObjectDialogViewModel>();
        InitializeComponent();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Ctrl+E moves focus to the search box and selects its text so typing replaces the query.
        // Marking the event handled keeps it from reaching other handlers.
        if (e.Key == Key.E && Keyboard.Modifiers == ModifierKeys.Control)
        {
            SearchTextInput.Focus();
            SearchTextInput.SelectAll();
            e.Handled = true;
        }
    }

    private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // TreeView.SelectedItem cannot be bound, so the chosen collection is handed to the view model
        // here; its change handler refills Objects and ignores null.
        ((AddORiN3ObjectDialogViewModel)DataContext).SelectedCollection = (AddORiN3ObjectDialogViewModel.ObjectCollection)e.NewValue;
    }
}
