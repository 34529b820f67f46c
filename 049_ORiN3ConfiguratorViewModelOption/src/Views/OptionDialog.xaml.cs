/*
 * Option dialog view; its view model comes from the Ioc.Default service provider before the XAML
 * loads.
 */
namespace ORiN3.Configurator.ViewModel.Option.Views
{
    using System.Windows.Controls;
    using CommunityToolkit.Mvvm.DependencyInjection;
    using ORiN3.Configurator.ViewModel.Option.ViewModels;

    public partial class OptionDialog : UserControl
    {
        public OptionDialog()
        {
            DataContext = Ioc.Default.GetService<OptionDialogViewModel>();
            InitializeComponent();
        }
    }
}
