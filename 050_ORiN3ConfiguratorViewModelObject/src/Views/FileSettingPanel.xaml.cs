/*
 * Code-behind for the file settings dock panel; it only loads XAML.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

public partial class FileSettingPanel : DockItem
{
    public FileSettingPanel()
    {
        InitializeComponent();
    }
}
