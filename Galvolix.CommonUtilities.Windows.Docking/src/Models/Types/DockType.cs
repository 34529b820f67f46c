namespace Galvolix.CommonUtilities.Windows.Docking.Models.Types
{
    /// <summary>
    /// The side of a side pane; Group is a pane grouped with its target. Left to Bottom have the
    /// values of System.Windows.Controls.Dock, so they convert by a cast.
    /// </summary>
    public enum DockType
    {
        Left,
        Top,
        Right,
        Bottom,
        Group,
    }
}
