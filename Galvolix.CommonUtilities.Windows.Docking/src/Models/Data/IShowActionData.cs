using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data
{
    /// <summary>
    /// How a dock item was shown. Source and Target are indexes of dock items; Side, Size,
    /// SizeType and IsAutoHide describe a side pane, Index a tab, FloatingData a floating window.
    /// </summary>
    public interface IShowActionData
    {
        ShowActionType Type { get; }

        int Source { get; }

        DockItemShowMethodType ShowMethod { get; }

        int Target { get; }

        double Size { get; }

        DockType Side { get; }

        int Index { get; }

        bool IsAutoHide { get; }

        DockPositionType DockPosition { get; }

        IFloatingData FloatingData { get; }

        SplitterUnitType SizeType { get; }

        void SetType(ShowActionType type);

        void SetSource(int source);

        void SetShowMethod(DockItemShowMethodType showMethod);

        void SetTarget(int target);

        void SetSize(double size);

        void SetSide(DockType side);

        void SetIndex(int index);

        void SetIsAutoHide(bool isAutoHide);

        void SetDockPosition(DockPositionType dockPosition);

        void SetFloatingData(IFloatingData floatingData);

        void SetSizeType(SplitterUnitType sizeType);
    }
}
