/*
 * Code-behind for the package source list dialog, which binds to a view model resolved from the
 * default IoC container.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;

public partial class PackageSourceListDialog : UserControl
{
    public PackageSourceListDialog()
    {
        DataContext = Ioc.Default.GetService<PackageSourceListDialogViewModel>();
        InitializeComponent();
    }
}
