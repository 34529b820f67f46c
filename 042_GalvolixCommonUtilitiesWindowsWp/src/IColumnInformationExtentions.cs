/*
 * Copies a column description's index, size type and width into a new ColumnInformation. This
 * gives DockState cloning its own column entries, which can be changed through their setters.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking
{
    internal static class IColumnInformationExtentions
    {
        public static ColumnInformation Clone(this IColumnInformation columnInformation)
        {
            ColumnInformation cloned = new ColumnInformation();


            cloned.SetIndex(columnInformation.Index);
            cloned.SetSizeType(columnInformation.SizeType);
            cloned.SetWidth(columnInformation.Width);

            return cloned;
        }
    }
}
