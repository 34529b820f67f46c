/*
 * Exposes the four splitter distances read for the dock control, one double per
 * DockControlStateElem member other than Undefined.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IDockControlStateElemSetter : IDataSetter<DockControlStateElem>
    {
        double BottomSplitterDistance { get; }
        double TopSplitterDistance { get; }
        double LeftSplitterDistance { get; }
        double RightSplitterDistance { get; }
    }
}
