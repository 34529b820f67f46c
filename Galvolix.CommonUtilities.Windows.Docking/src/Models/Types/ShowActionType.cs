namespace Galvolix.CommonUtilities.Windows.Docking.Models.Types
{
    /// <summary>
    /// How a dock item was (or is to be) shown, one value per kind of show action: at a dock
    /// position, floating, as a tab of another item's pane, or in a side pane of another item.
    /// The other names are the same kinds under the names some callers use.
    /// </summary>
    public enum ShowActionType
    {
        None,
        AsDockPosition,
        AsFloating,
        AsTabbed,
        AsSidePane,
        /// <summary>Only activates an item that is already shown.</summary>
        ActivateOnly,
        /// <summary>Moved to the pane of its target.</summary>
        TargetingMove,
        /// <summary>Docked to its target.</summary>
        TargetingAndDock,
        /// <summary>Its target is gone: shown without one.</summary>
        NoTargetingBlank,

        Position = AsDockPosition,
        Dock = AsDockPosition,
        Floating = AsFloating,
        ShowAsFloating = AsFloating,
        Tabbed = AsTabbed,
        NewTab = AsTabbed,
        Side = AsSidePane,
        SidePane = AsSidePane,
    }
}
