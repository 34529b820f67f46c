/*
 * Code-behind for the system log dialog: it sets the view model from the global service locator as
 * data context before loading the XAML.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.Views
{
    /// <summary>
    /// SystemLogDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SystemLogDialog : UserControl
    {
        public SystemLogDialog()
        {
            DataContext = Ioc.Default.GetService<SystemLogDialogViewModel>();
            InitializeComponent();
        }
    }
}
