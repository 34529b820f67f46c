/*
 * Code-behind for the package list control, which takes its view model from the default IoC
 * container.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;
using System.ComponentModel;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;

public partial class PackageListBox : UserControl
{
    public PackageListBox()
    {
        // Resolves the view model only outside design mode, so the designer can show the control
        // without any services.
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            DataContext = Ioc.Default.GetService<PackageListBoxViewModel>();
        }
        InitializeComponent();
    }
}
