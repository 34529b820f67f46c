/*
 * Sets the provider dialog's view model from the shared container as its DataContext, and on
 * Ctrl+E moves focus to the search box with its text selected.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.Views;

public partial class AddORiN3ProviderDialog : UserControl
{
    public AddORiN3ProviderDialog()
    {
        DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<AddORiN3ProviderDialogViewModel>();
        InitializeComponent();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Modifiers must equal Control alone, so Ctrl+Shift+E is not caught here.
        if (e.Key == Key.E && Keyboard.Modifiers == ModifierKeys.Control)
        {
            SearchTextInput.Focus();
            SearchTextInput.SelectAll();
            // Marking the key handled stops it from routing further.
            e.Handled = true;
        }
    }
}
