/*
 * Converts between the docking-neutral IShowActionData and the DevZest ShowAction classes, and
 * copies show-action data. ToShowAction picks the concrete action class from the Type field and
 * fills only the properties that class has. Any other fields in the data are ignored. Clone passes
 * every field of the source to the matching setter of a new ShowActionData.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data;
using DevZest.Windows.Docking;
using DevZest.Windows;
using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking
{
    internal static class IShowActionDataExtentions
    {
        public static ShowAction ToShowAction(this IShowActionData showActionData)
        {
            // Each case reads only the fields that mean something for its action. For example,
            // AsTabbed data uses Source, ShowMethod, Index and Target, and ignores Side, Size,
            // DockPosition and FloatingData.
            switch (showActionData.Type)
            {
                case ShowActionType.AsDockPosition:
                    {
                        ShowAsDockPositionAction showAction = new ShowAsDockPositionAction();

                        showAction.Source = showActionData.Source;
                        showAction.ShowMethod = showActionData.ShowMethod.ToDockItemShowMethod();
                        showAction.DockPosition = showActionData.DockPosition.ToDockPosition();

                        return showAction;
                    }

                case ShowActionType.AsSidePane:
                    {
                        ShowAsSidePaneAction showAction = new ShowAsSidePaneAction();
                        showAction.Source = showActionData.Source;
                        showAction.ShowMethod = showActionData.ShowMethod.ToDockItemShowMethod();
                        showAction.Side = showActionData.Side.ToDock();
                        // The numeric size and its unit type are combined into one DevZest
                        // SplitterDistance. ShowActionParser splits this value apart again when
                        // converting back.
                        showAction.Size = new SplitterDistance(showActionData.Size, showActionData.SizeType.ToDevZestSplitterUnitType());
                        showAction.Target = showActionData.Target;
                        showAction.IsAutoHide = showActionData.IsAutoHide;

                        return showAction;
                    }
                case ShowActionType.AsTabbed:
                    {
                        ShowAsTabbedAction showAction = new ShowAsTabbedAction();

                        showAction.Source = showActionData.Source;
                        showAction.ShowMethod = showActionData.ShowMethod.ToDockItemShowMethod();
                        showAction.Index = showActionData.Index;
                        showAction.Target = showActionData.Target;

                        return showAction;
                    }

                case ShowActionType.AsFloating:
                    {
                        ShowAsFloatingAction showAction = new ShowAsFloatingAction();

                        showAction.ShowMethod = showActionData.ShowMethod.ToDockItemShowMethod();
                        showAction.Source = showActionData.Source;
                        // Height, width, top and left are all read from FloatingData, so floating
                        // data must have a non-null FloatingData or this line throws.
                        showAction.Height = showActionData.FloatingData.Height;
                        showAction.Width = showActionData.FloatingData.Width;
                        showAction.Top = showActionData.FloatingData.Top;
                        showAction.Left = showActionData.FloatingData.Left;

                        return showAction;
                    }
                default:
                    // Any Type value without a case here throws NotImplementedException. A new
                    // ShowActionType member therefore needs a matching case here and a branch in
                    // ShowActionParser.
                    throw new NotImplementedException("実装ミス");
            }
        }

        /// <summary>
        /// Unlike ToShowAction, this copies every field whatever the Type is, so data for unused
        /// action kinds is kept as well.
        /// </summary>
        public static ShowActionData Clone(this IShowActionData showActionData)
        {
            ShowActionData cloned = new ShowActionData();

            cloned.SetDockPosition(showActionData.DockPosition);
            cloned.SetFloatingData(showActionData.FloatingData);
            cloned.SetType(showActionData.Type);
            cloned.SetTarget(showActionData.Target);
            cloned.SetSource(showActionData.Source);
            cloned.SetSide(showActionData.Side);
            cloned.SetSize(showActionData.Size);
            cloned.SetSizeType(showActionData.SizeType);
            cloned.SetShowMethod(showActionData.ShowMethod);
            cloned.SetIndex(showActionData.Index);
            cloned.SetIsAutoHide(showActionData.IsAutoHide);

            return cloned;
        }
    }
}
