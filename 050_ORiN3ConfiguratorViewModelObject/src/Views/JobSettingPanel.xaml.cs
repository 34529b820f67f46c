/*
 * Code-behind for the job settings dock panel; it only loads XAML.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

public partial class JobSettingPanel : DockItem
{
    public JobSettingPanel()
    {
        InitializeComponent();
    }
}
