/*
 * Code-behind for the remote engine setting dialog: it loads its XAML first, then sets the view
 * model from the global service locator as data context.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.Views
{
    /// <summary>
    /// RemoteEngineSettingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteEngineSettingDialog : UserControl
    {
        public RemoteEngineSettingDialog()
        {
            InitializeComponent();
            // Here the data context is set after InitializeComponent, so bindings are evaluated
            // again once the view model arrives.
            DataContext = Ioc.Default.GetService<RemoteEngineSettingDialogViewModel>();
        }
    }
}
