/*
 * Code-behind for the package detail panel: outside the designer it takes its view model from the
 * CommunityToolkit default locator and sets it as DataContext before InitializeComponent, so XAML
 * bindings see it at once.
 */
using ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;
using System.ComponentModel;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;

/// <summary>
/// PackageInformationDetailPanel.xaml の相互作用ロジック
/// </summary>
public partial class PackageInformationDetailPanel : UserControl
{
    public PackageInformationDetailPanel()
    {
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<PackageInformationDetailPanelViewModel>();
        }
        InitializeComponent();
    }
}
