namespace Galvolix.CommonUtilities.Windows.Docking.Models.Types
{
    /// <summary>
    /// Where a dock item is shown. UNSET marks a view model whose position has not been taken yet;
    /// None is a stored state without a position; AtPanelFirstShown asks for the position the
    /// panel had when it was first shown. None to Floating have the values of the docking
    /// control's DockPosition (Unknown, Left, Right, Top, Bottom, Document, Float), so they convert
    /// by a cast.
    /// </summary>
    public enum DockPositionType
    {
        None = 0,
        DockableLeft,
        DockableRight,
        DockableTop,
        DockableBottom,
        Content,
        Floating,
        AtPanelFirstShown,
        UNSET = -1,
    }
}
