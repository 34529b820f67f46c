/*
 * Code-behind for the environment tab view; it only loads its XAML layout.
 */
namespace ORiN3.Configurator.ViewModel.Option.Views
{
    using System.Windows.Controls;

    public partial class EnvironmentTabItem : UserControl
    {
        public EnvironmentTabItem()
        {
            InitializeComponent();
        }
    }
}
