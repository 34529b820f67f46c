/*
 * Code-behind for the controller settings dock panel; it only loads its XAML.
 */
using System.Windows.Controls;
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

public partial class ControllerSettingPanel : DockItem
{
    public ControllerSettingPanel()
    {
        InitializeComponent();
    }
}
