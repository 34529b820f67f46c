/*
 * Produces a DockState copy of any IDockState. Scalar settings are set directly, while the
 * show-action data, each data id and each column description are cloned through the sibling Clone
 * extensions. The copy gets new lists, so adding to or removing from them leaves the source's
 * lists untouched.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking
{
    internal static class IDockStateExtentions
    {
        public static DockState Clone(this IDockState dockState, IMessenger messenger)
        {
            // The messenger comes from the caller, not from the source state, so the copy is wired
            // to whichever messenger is passed in.
            DockState cloned = new DockState(messenger, dockState.ViewModelType);

            cloned.SetDockPosition(dockState.DockPosition);
            cloned.SetId(dockState.Id);
            cloned.SetSelectedType(dockState.SelectedType);
            cloned.SetTargetId(dockState.TargetId);
            cloned.SetShowActionData(dockState.ShowActionData.Clone());

            var dataIds = new List<IDataIdInformation>();
            foreach (var dataId in dockState.DataIds)
            {
                dataIds.Add(dataId.Clone());
            }

            var columnInformations = new List<IColumnInformation>();
            foreach(var mixedSize in dockState.ColumnInformations)
            {
                columnInformations.Add(mixedSize.Clone());
            }

            // Both lists are filled completely before they are set, and they keep the source's
            // order.
            cloned.SetDataIds(dataIds);
            cloned.SetColumnInformations(columnInformations);

            return cloned;
        }

    }
}
