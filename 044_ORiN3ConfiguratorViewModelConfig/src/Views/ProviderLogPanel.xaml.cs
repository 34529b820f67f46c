/*
 * Code-behind for the provider log panel, a DockItem whose constructor only loads the XAML-defined
 * content.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Views
{
    ///<summary>
    ///ProviderLogPanel.xaml の相互作用ロジック
    ///</summary>
    public partial class ProviderLogPanel : DockItem
    {
        public ProviderLogPanel()
        {
            InitializeComponent();
        }
    }
}
