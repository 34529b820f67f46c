/*
 * Code-behind for a dockable settings panel that builds its XAML layout, then links two context
 * menus to its names.
 */
using System.Windows;
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

/// <summary>
/// RootObjectSettingPanel.xaml の相互作用ロジック
/// </summary>
public partial class RootObjectSettingPanel : DockItem
{
    public RootObjectSettingPanel()
    {
        InitializeComponent();
        // Context menus sit outside the visual tree, so sharing the panel's name scope lets
        // ElementName bindings inside them find panel elements.
        NameScope.SetNameScope(this.TelemetryContextMenu, NameScope.GetNameScope(this));
        NameScope.SetNameScope(this.ExtensionsContextMenu, NameScope.GetNameScope(this));
    }
}
