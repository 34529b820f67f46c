/*
 * Holds one DataGrid column's saved layout: its position, the unit of its width and the width
 * value. Each value changes only through a setter, which leaves the property untouched when the
 * new value equals the current one.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data
{
    internal class ColumnInformation : IColumnInformation
    {
        public int Index { get; private set; }

        public DataGridLengthUnitType SizeType { get; private set; }

        /// <summary>
        /// Starts at 1 rather than the double default of 0.
        /// </summary>
        public double Width { get; private set; } = 1;

        public ColumnInformation()
        {

        }

        public void SetIndex(int index)
        {
            if (Index.Equals(index))
            {
                return;
            }
            Index = index;
        }

        public void SetSizeType(DataGridLengthUnitType sizeType)
        {
            if (SizeType.Equals(sizeType))
            {
                return;
            }
            SizeType = sizeType;
        }

        public void SetWidth(double width)
        {
            if (Width.Equals(width))
            {
                return;
            }
            Width = width;
        }
    }
}
