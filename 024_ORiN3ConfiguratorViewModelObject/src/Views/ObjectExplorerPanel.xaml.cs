/*
 * Code-behind for the dockable object-explorer panel; it only loads its XAML.
 */
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.Views;

/// <summary>
/// ObjectExplorerPanel.xaml の相互作用ロジック
/// </summary>
public partial class ObjectExplorerPanel : DockItem
{
    public ObjectExplorerPanel()
    {
        InitializeComponent();
    }
}
