/*
 * Code-behind for the remote engine log dialog: it resolves its view model from the global service
 * locator and sets it as data context before loading the XAML.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.Views
{
    /// <summary>
    /// RemoteEngineLogDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteEngineLogDialog : UserControl
    {
        public RemoteEngineLogDialog()
        {
            DataContext = Ioc.Default.GetService<RemoteEngineLogDialogViewModel>();
            InitializeComponent();
        }
    }
}
