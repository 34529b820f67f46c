/*
 * Dialog view that takes its view model from the CommunityToolkit default service provider rather
 * than from XAML. It sets DataContext before InitializeComponent so bindings see it from the
 * start.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.Project.ViewModels;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.Project.Views
{
    /// <summary>
    /// ProjectCreationDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ProjectCreationDialog : UserControl
    {
        public ProjectCreationDialog()
        {
            DataContext = Ioc.Default.GetService<ProjectCreationDialogViewModel>();

            InitializeComponent();
        }
    }
}
