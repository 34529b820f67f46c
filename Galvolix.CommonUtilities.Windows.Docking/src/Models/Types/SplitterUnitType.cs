namespace Galvolix.CommonUtilities.Windows.Docking.Models.Types
{
    /// <summary>
    /// The unit of a side pane's size: pixels or a share of the space (Star, also named Relative);
    /// Auto leaves the size to the docking control.
    /// </summary>
    public enum SplitterUnitType
    {
        Auto = 0,
        Pixel = 1,
        Star = 2,
        Relative = Star,
    }
}
