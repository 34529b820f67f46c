/*
 * Dockable event settings panel whose grid can follow newly loaded event rows.
 */
using System.Windows;
using System.Windows.Controls;
using DevZest.Windows.Docking;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

public partial class EventSettingPanel : DockItem
{
    public EventSettingPanel()
    {
        InitializeComponent();

        // The context menu is not in the panel's visual tree, so it is given the panel's name
        // scope for name lookups.
        NameScope.SetNameScope(this.DataGridContextMenu, NameScope.GetNameScope(this));
    }

    private void OnLoadingNewEvent(object? sender, DataGridRowEventArgs e)
    {
        if (this.ScrollToggleButton.IsChecked.GetValueOrDefault())
        {
            this.Events.ScrollIntoView(this.Events.Items.GetItemAt(this.Events.Items.Count - 1));
        }
    }
}
