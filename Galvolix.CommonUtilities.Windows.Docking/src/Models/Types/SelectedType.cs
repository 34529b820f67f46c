namespace Galvolix.CommonUtilities.Windows.Docking.Models.Types
{
    /// <summary>
    /// The selection state of a dock item when the layout was stored.
    /// </summary>
    public enum SelectedType
    {
        NotSelected,
        IsSelected,
        Active,
        Focus,
        TabFocus,
    }
}
