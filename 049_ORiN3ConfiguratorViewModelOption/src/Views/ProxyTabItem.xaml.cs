/*
 * Code-behind for the proxy tab view; it only loads its XAML layout.
 */
namespace ORiN3.Configurator.ViewModel.Option.Views
{
    using System.Windows.Controls;

    public partial class ProxyTabItem : UserControl
    {
        public ProxyTabItem()
        {
            InitializeComponent();
        }
    }
}
