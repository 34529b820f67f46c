/*
 * Code-behind for the home panel dock item; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;
using Galvolix.CommonUtilities.Windows.Wpf.Control;
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.Home.Views
{
    public partial class HomePanel : DockItem
    {
        public HomePanel()
        {
            InitializeComponent();
        }
    }
}
