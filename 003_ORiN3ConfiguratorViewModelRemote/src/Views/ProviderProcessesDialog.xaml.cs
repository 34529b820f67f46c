/*
 * Code-behind for the provider processes dialog: it takes its view model from the global service
 * locator and gives its data grid context menu the control's name scope.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.Views
{
    /// <summary>
    /// ProviderProcessesDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ProviderProcessesDialog : UserControl
    {
        public ProviderProcessesDialog()
        {
            // The view model is assigned before InitializeComponent, so bindings created while the
            // XAML loads see it at once.
            DataContext = Ioc.Default.GetService<ProviderProcessesDialogViewModel>();
            InitializeComponent();
            // A context menu is not part of the control's visual tree. Giving it this control's
            // name scope lets names and ElementName bindings inside the menu resolve.
            NameScope.SetNameScope(DataGridContextMenu, NameScope.GetNameScope(this));
        }
    }
}
