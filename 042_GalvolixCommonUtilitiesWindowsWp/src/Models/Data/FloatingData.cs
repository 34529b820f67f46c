/*
 * Holds a floating window's height, width, top, left and group number. Values come from the
 * constructor or from single setters that assign without any checks.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data
{
    internal class FloatingData : IFloatingData
    {
        public FloatingData(double height, double width, double top, double left, int floatingGroupNo)
        {
            Height = height;
            Width = width;
            Top = top;
            Left = left;
            FloatingGroupNo = floatingGroupNo;
        }

        public double Height { get; private set; }
        public double Width { get; private set; }
        public double Top { get; private set; }
        public double Left { get; private set; }
        public int FloatingGroupNo { get; private set; }


        /// <summary>
        /// Gives zero size and position with group number -1, unlike the zero used for the other
        /// fields.
        /// </summary>
        public FloatingData() : this(0,0,0,0,-1)
        {
        }


        public void SetHeight(double height)
        {
            Height = height;
        }

        public void SetWidth(double width)
        {
            Width = width;
        }

        public void SetTop(double top)
        {
            Top = top;
        }

        public void SetLeft(double left)
        {
            Left = left;
        }

        public void SetFloatingGroupNo(int floatingGroupNo)
        {
            FloatingGroupNo = floatingGroupNo;
        }
    }
}
