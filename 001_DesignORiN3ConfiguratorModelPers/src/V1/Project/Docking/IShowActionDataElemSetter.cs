/*
 * Exposes how a dock item is shown, as read from ShowActionDataElem. This covers action and show
 * method types, dock position, four position and size doubles, group and target numbers, a
 * splitter size with its unit, side, index and the auto-hide flag.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public interface IShowActionDataElemSetter : IDataSetter<ShowActionDataElem>
    {
        ShowActionType Type { get; }
        int Source { get; }
        DockItemShowMethodType ShowMethod { get; }
        DockPositionType DockPosition { get; }
        double Height { get; }
        double Width { get; }
        double Top { get; }
        double Left { get; }
        int FloatingGroupNo { get; }
        int Target { get; }
        double Size { get; }
        SplitterUnitType SizeType { get; }
        DockType Side { get; }
        int Index { get; }
        bool IsAutoHide { get; }
    }
}
