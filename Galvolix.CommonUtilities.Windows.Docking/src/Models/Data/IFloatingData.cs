namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data
{
    /// <summary>
    /// Position and size of a floating dock item's window; items with the same group number share
    /// one window.
    /// </summary>
    public interface IFloatingData
    {
        double Height { get; }

        double Width { get; }

        double Top { get; }

        double Left { get; }

        int FloatingGroupNo { get; }

        void SetHeight(double height);

        void SetWidth(double width);

        void SetTop(double top);

        void SetLeft(double left);

        void SetFloatingGroupNo(int floatingGroupNo);
    }
}
