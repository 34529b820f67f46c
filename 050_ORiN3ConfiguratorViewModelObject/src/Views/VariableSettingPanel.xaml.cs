/*
 * Code-behind for a dockable variable settings panel; the constructor just builds its XAML-defined
 * layout.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

/// <summary>
/// VariableSettingPanel.xaml の相互作用ロジック
/// </summary>
public partial class VariableSettingPanel : DockItem
{
    public VariableSettingPanel()
    {
        InitializeComponent();
    }
}
