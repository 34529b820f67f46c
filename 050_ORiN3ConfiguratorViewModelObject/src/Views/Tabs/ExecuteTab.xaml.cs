/*
 * Code-behind for a tab page that builds its XAML layout and connects its data grid context menu.
 */
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views.Tabs;

/// <summary>
/// ExecuteTab.xaml の相互作用ロジック
/// </summary>
public partial class ExecuteTab : TabItem
{
    public ExecuteTab()
    {
        InitializeComponent();
        // A context menu is outside the visual tree, so it gets the tab's name scope for
        // ElementName lookups.
        NameScope.SetNameScope(this.DataGridContextMenu, NameScope.GetNameScope(this));
    }
}
