/*
 * Mutable record of how an item is shown: action type, source and target numbers, show method,
 * size and its unit type, side, index, auto-hide flag, dock position and floating geometry. Each
 * setter assigns one property with no checks or notifications, so callers build the object up step
 * by step.
 */
using System;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data
{
    internal class ShowActionData : IShowActionData
    {
        public ShowActionType Type { get; private set; }
        public int Source { get; private set; }
        public DockItemShowMethodType ShowMethod { get; private set; }
        public int Target { get; private set; }
        public double Size { get; private set; }
        public DockType Side { get; private set; }
        public int Index { get; private set; }
        public bool IsAutoHide { get; private set; }
        /// <summary>
        /// Starts at None, while unset properties such as Type, Side or ShowMethod keep their
        /// enum's zero value and numbers start at 0.
        /// </summary>
        public DockPositionType DockPosition { get; private set; } = DockPositionType.None;
        /// <summary>
        /// Each instance gets its own FloatingData with zero geometry and group -1.
        /// </summary>
        public IFloatingData FloatingData { get; private set; } = new FloatingData();
        public SplitterUnitType SizeType { get; private set; } = SplitterUnitType.Auto;

        public void SetDockPosition(DockPositionType dockPosition)
        {
            DockPosition = dockPosition;
        }

        /// <summary>
        /// Replaces the reference rather than copying values, so changes made later through the
        /// passed object are seen here.
        /// </summary>
        public void SetFloatingData(IFloatingData floatingData)
        {
            FloatingData = floatingData;
        }

        public void SetIndex(int index)
        {
            Index = index;
        }

        public void SetIsAutoHide(bool isAutoHide)
        {
             IsAutoHide = isAutoHide;
        }

        public void SetShowMethod(DockItemShowMethodType showMethod)
        {
            ShowMethod = showMethod;
        }

        public void SetSide(DockType side)
        {
            Side = side;
        }

        public void SetSize(double size)
        {
            Size = size;
        }

        public void SetSizeType(SplitterUnitType sizeType)
        {
            SizeType = sizeType;
        }

        public void SetSource(int source)
        {
            Source = source;
        }

        public void SetTarget(int target)
        {
            Target = target;
        }

        public void SetType(ShowActionType type)
        {
            Type = type;
        }
    }
}
