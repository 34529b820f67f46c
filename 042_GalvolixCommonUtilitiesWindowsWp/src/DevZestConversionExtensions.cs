using DevZest.Windows.Docking;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using System;
using System.Windows.Controls;
using DevZestSplitterUnitType = DevZest.Windows.SplitterUnitType;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking
{
    /// <summary>
    /// Converts between the docking model's types and the docking control's types.
    /// </summary>
    internal static class DevZestConversionExtensions
    {
        /// <summary>
        /// A model position to the control's position; positions the control has no place for
        /// (None, UNSET, AtPanelFirstShown) become Unknown.
        /// </summary>
        public static DockPosition ToDockPosition(this DockPositionType dockPositionType) => dockPositionType switch
        {
            DockPositionType.DockableLeft => DockPosition.Left,
            DockPositionType.DockableRight => DockPosition.Right,
            DockPositionType.DockableTop => DockPosition.Top,
            DockPositionType.DockableBottom => DockPosition.Bottom,
            DockPositionType.Content => DockPosition.Document,
            DockPositionType.Floating => DockPosition.Float,
            _ => DockPosition.Unknown,
        };

        public static DockPositionType ToDockPositionType(this DockPosition dockPosition) => dockPosition switch
        {
            DockPosition.Left => DockPositionType.DockableLeft,
            DockPosition.Right => DockPositionType.DockableRight,
            DockPosition.Top => DockPositionType.DockableTop,
            DockPosition.Bottom => DockPositionType.DockableBottom,
            DockPosition.Document => DockPositionType.Content,
            DockPosition.Float => DockPositionType.Floating,
            _ => DockPositionType.None,
        };

        /// <summary>
        /// Every model value other than the three listed, Show included, becomes Activate.
        /// </summary>
        public static DockItemShowMethod ToDockItemShowMethod(this DockItemShowMethodType showMethodType) => showMethodType switch
        {
            DockItemShowMethodType.CloseAndShown => DockItemShowMethod.Select,
            DockItemShowMethodType.CanCloseButNotShown => DockItemShowMethod.Hide,
            DockItemShowMethodType.ExcludeFrom => DockItemShowMethod.ExcludeFrom,
            _ => DockItemShowMethod.Activate,
        };

        public static DockItemShowMethodType ToDockItemShowMethodType(this DockItemShowMethod showMethod) => showMethod switch
        {
            DockItemShowMethod.Select => DockItemShowMethodType.CloseAndShown,
            DockItemShowMethod.Hide => DockItemShowMethodType.CanCloseButNotShown,
            DockItemShowMethod.ExcludeFrom => DockItemShowMethodType.ExcludeFrom,
            _ => DockItemShowMethodType.Show,
        };

        /// <summary>
        /// Unlike the other conversions, this one rejects unmatched input: a DockType that is not
        /// one of the four sides throws instead of getting a default.
        /// </summary>
        public static Dock ToDock(this DockType dockType) => dockType switch
        {
            DockType.Left => Dock.Left,
            DockType.Top => Dock.Top,
            DockType.Right => Dock.Right,
            DockType.Bottom => Dock.Bottom,
            _ => throw new ArgumentOutOfRangeException(nameof(dockType), dockType, "Only a side can be docked to."),
        };

        public static DockType ToDockType(this Dock dock) => dock switch
        {
            Dock.Left => DockType.Left,
            Dock.Top => DockType.Top,
            Dock.Right => DockType.Right,
            _ => DockType.Bottom,
        };

        /// <summary>
        /// Auto has no unit of its own in the control; it is read as pixels (a zero size lets the
        /// pane size itself).
        /// </summary>
        public static DevZestSplitterUnitType ToDevZestSplitterUnitType(this SplitterUnitType unitType)
            => unitType == SplitterUnitType.Star ? DevZestSplitterUnitType.Star : DevZestSplitterUnitType.Pixel;

        /// <summary>
        /// Everything but Star becomes Pixel; since ToDevZestSplitterUnitType also sends a model
        /// Auto to Pixel, Auto comes back as Pixel after a round trip.
        /// </summary>
        public static SplitterUnitType ToSplitterUnitType(this DevZestSplitterUnitType unitType)
            => unitType == DevZestSplitterUnitType.Star ? SplitterUnitType.Star : SplitterUnitType.Pixel;
    }
}
