/*
 * Code-behind for the package overview panel: outside the designer it takes its view model from
 * the CommunityToolkit default locator and sets it as DataContext before InitializeComponent, so
 * XAML bindings see it at once.
 */
using ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;
using System.ComponentModel;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;

/// <summary>
/// PackageInformationOverviewPanel.xaml の相互作用ロジック
/// </summary>
public partial class PackageInformationOverviewPanel : UserControl
{
    public PackageInformationOverviewPanel()
    {
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<PackageInformationOverviewPanelViewModel>();
        }
        InitializeComponent();
    }
}
