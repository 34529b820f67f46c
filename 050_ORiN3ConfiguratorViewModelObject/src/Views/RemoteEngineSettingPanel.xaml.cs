/*
 * Code-behind for the remote engine settings dock panel; it only loads XAML.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

public partial class RemoteEngineSettingPanel : DockItem
{
    public RemoteEngineSettingPanel()
    {
        InitializeComponent();
    }
}
