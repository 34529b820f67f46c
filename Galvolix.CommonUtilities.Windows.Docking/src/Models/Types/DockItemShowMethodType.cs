namespace Galvolix.CommonUtilities.Windows.Docking.Models.Types
{
    /// <summary>
    /// How a dock item is brought up: shown (activated), newly created (selected), allowed to be
    /// closed without being shown (hidden), left out of the user's changes, or closed and shown
    /// again. The first four have the values of the docking control's DockItemShowMethod
    /// (Activate, Select, Hide, ExcludeFrom), so they convert by a cast.
    /// </summary>
    public enum DockItemShowMethodType
    {
        Show = 0,
        New = 1,
        CanCloseButNotShown = 2,
        ExcludeFrom = 3,
        CloseAndShown = 4,
    }
}
