/*
 * Code-behind for the engine log panel, a DockItem whose constructor only loads the XAML-defined
 * content.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Views
{
    ///<summary>
    ///EngineLogPanel.xaml の相互作用ロジック
    ///</summary>
    public partial class EngineLogPanel : DockItem
    {
        public EngineLogPanel()
        {
            InitializeComponent();
        }
    }
}
