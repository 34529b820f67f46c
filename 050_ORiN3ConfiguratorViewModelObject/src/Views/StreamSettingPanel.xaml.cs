/*
 * Code-behind for a dockable stream settings panel; the constructor just builds its XAML-defined
 * layout.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

/// <summary>
/// StreamSettingPanel.xaml の相互作用ロジック
/// </summary>
public partial class StreamSettingPanel : DockItem
{
    public StreamSettingPanel()
    {
        InitializeComponent();
    }
}
