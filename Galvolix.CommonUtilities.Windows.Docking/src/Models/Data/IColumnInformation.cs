using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data
{
    /// <summary>
    /// The stored width of one data grid column of a dock item.
    /// </summary>
    public interface IColumnInformation
    {
        int Index { get; }

        DataGridLengthUnitType SizeType { get; }

        double Width { get; }

        void SetIndex(int index);

        void SetSizeType(DataGridLengthUnitType sizeType);

        void SetWidth(double width);
    }
}
