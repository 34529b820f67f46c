namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data.App
{
    /// <summary>
    /// The splitter distances of the main window's dock control, kept in the application state.
    /// </summary>
    public interface IDockControlState
    {
        double BottomSplitterDistance { get; }

        double TopSplitterDistance { get; }

        double LeftSplitterDistance { get; }

        double RightSplitterDistance { get; }

        void SetBottomSplitterDistance(double bottomSplitterDistance);

        void SetTopSplitterDistance(double topSplitterDistance);

        void SetLeftSplitterDistance(double leftSplitterDistance);

        void SetRightSplitterDistance(double rightSplitterDistance);
    }
}
