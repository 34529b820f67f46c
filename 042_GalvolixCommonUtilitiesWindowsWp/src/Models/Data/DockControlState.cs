/*
 * Keeps four splitter distances for a dock control, one per side. Each starts at 200, and its
 * setter overwrites it with no range check, so zero or negative values are stored as given.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data
{
    internal class DockControlState : IDockControlState
    {
        /// <summary>
        /// Shared starting value for all four splitters until their setters run.
        /// </summary>
        private const double DefaultDistance = 200;

        public double BottomSplitterDistance { get; private set; } = DefaultDistance;

        public double TopSplitterDistance { get; private set; } = DefaultDistance;

        public double LeftSplitterDistance { get; private set; } = DefaultDistance;

        public double RightSplitterDistance { get; private set; } = DefaultDistance;

        public void SetBottomSplitterDistance(double bottomSplitterDistance)
        {
            BottomSplitterDistance = bottomSplitterDistance;
        }

        public void SetTopSplitterDistance(double topSplitterDistance)
        {
            TopSplitterDistance = topSplitterDistance;
        }

        public void SetLeftSplitterDistance(double leftSplitterDistance)
        {
            LeftSplitterDistance = leftSplitterDistance;
        }

        public void SetRightSplitterDistance(double rightSplitterDistance)
        {
            RightSplitterDistance = rightSplitterDistance;
        }
    }
}
