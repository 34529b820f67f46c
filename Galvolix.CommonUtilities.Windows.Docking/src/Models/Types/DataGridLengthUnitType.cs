namespace Galvolix.CommonUtilities.Windows.Docking.Models.Types
{
    /// <summary>
    /// The unit of a stored data grid column width, with the values of WPF's
    /// System.Windows.Controls.DataGridLengthUnitType, so that the two convert by a cast.
    /// </summary>
    public enum DataGridLengthUnitType
    {
        Auto = 0,
        Pixel = 1,
        SizeToCells = 2,
        SizeToHeader = 3,
        Star = 4,
    }
}
