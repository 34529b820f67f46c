/*
 * Code-behind for the provider configuration dialog: it takes its view model from the default IoC
 * container and maps Ctrl+E to the search box.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;

public partial class ProviderConfigurationDialog : UserControl
{
    public ProviderConfigurationDialog()
    {
        DataContext = Ioc.Default.GetService<ProviderConfigurationDialogViewModel>();
        InitializeComponent();
    }

    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
        // Modifiers must be exactly Control, so Ctrl+Shift+E does not match; setting Handled stops
        // the key from routing further.
        if (e.Key == Key.E && Keyboard.Modifiers == ModifierKeys.Control)
        {
            SearchTextInput.Focus();
            SearchTextInput.SelectAll();
            e.Handled = true;
        }
    }
}
