/*
 * Converts a DevZest ShowAction back into IShowActionData, the reverse of ToShowAction. Source and
 * show method are always copied. The remaining fields are filled according to which of four action
 * classes the argument is, and Type is set to match.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data;
using DevZest.Windows.Docking;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels
{
    internal static class ShowActionParser
    {
        public static IShowActionData ParseShowActionData(ShowAction showAction)
        {
            ShowActionData parsed = new ShowActionData();

            parsed.SetSource(showAction.Source);
            parsed.SetShowMethod(showAction.ShowMethod.ToDockItemShowMethodType());

            // The type checks run in order and the first match wins. An action of none of these
            // classes returns data with only Source and ShowMethod set, and Type is left at
            // whatever ShowActionData starts with.
            if (showAction is ShowAsDockPositionAction dockPositionAction)
            {
                parsed.SetDockPosition(dockPositionAction.DockPosition.ToDockPositionType());
                parsed.SetType(ShowActionType.AsDockPosition);
            }
            else if (showAction is ShowAsFloatingAction floatingAction)
            {
                // The values are written through setters on the FloatingData that ShowActionData
                // already holds, so that object must be non-null after construction.
                parsed.FloatingData.SetHeight(floatingAction.Height);
                parsed.FloatingData.SetWidth(floatingAction.Width);
                parsed.FloatingData.SetTop(floatingAction.Top);
                parsed.FloatingData.SetLeft(floatingAction.Left);
                parsed.SetType(ShowActionType.AsFloating);
            }
            else if (showAction is ShowAsTabbedAction tabbedAction)
            {
                parsed.SetTarget(tabbedAction.Target);
                parsed.SetIndex(tabbedAction.Index);
                parsed.SetType(ShowActionType.AsTabbed);
            }
            else if (showAction is ShowAsSidePaneAction sidePaneAction)
            {
                parsed.SetTarget(sidePaneAction.Target);
                // The SplitterDistance is split into its numeric Value and its unit type. This is
                // the inverse of how ToShowAction builds Size.
                parsed.SetSize(sidePaneAction.Size.Value);
                parsed.SetSizeType(sidePaneAction.Size.UnitType.ToSplitterUnitType());
                parsed.SetIsAutoHide(sidePaneAction.IsAutoHide);
                parsed.SetSide(sidePaneAction.Side.ToDockType());
                parsed.SetType(ShowActionType.AsSidePane);
            }

            return parsed;
        }
    }
}
