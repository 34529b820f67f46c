/*
 * Code-behind for the module settings dock panel; it only loads XAML.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

public partial class ModuleSettingPanel : DockItem
{
    public ModuleSettingPanel()
    {
        InitializeComponent();
    }
}
