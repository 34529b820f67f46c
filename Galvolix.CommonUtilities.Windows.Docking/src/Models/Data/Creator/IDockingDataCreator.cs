/*
 * Declares the factory for docking layout data: dock states for each kind of show action, plus the
 * show action data, column, floating and data id parts they hold. Each dock state method takes the
 * view model type and data ids, then only the values its kind of show action needs.
 */
using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator
{
    /// <summary>
    /// Creates the docking data objects (dock states and their parts).
    /// </summary>
    public interface IDockingDataCreator
    {
        /// <summary>
        /// The general form: the caller supplies the id, target id, show action data and selection
        /// state directly.
        /// </summary>
        IDockState CreateDockState(Type viewModelType, Guid id, Guid targetId, IList<IDataIdInformation> dataIds,
            DockPositionType dockPosition, IShowActionData showActionData, SelectedType selectedType);

        IDockState CreateDockPositionDockState(Type viewModelType, IList<IDataIdInformation> dataIds,
            DockPositionType dockPosition, DockItemShowMethodType showMethod);

        /// <summary>
        /// Window geometry comes in the order left, top, width, height, unlike CreateFloatingData,
        /// which takes height, width, top, left.
        /// </summary>
        IDockState CreateFloatingDockState(Type viewModelType, IList<IDataIdInformation> dataIds, DockItemShowMethodType showMethod,
            double left, double top, double width, double height, int groupNo);

        IDockState CreateTabbedDockState(Type viewModelType, IList<IDataIdInformation> dataIds, DockPositionType dockPosition,
            DockItemShowMethodType showMethod, Guid targetId, int index);

        /// <summary>
        /// Unless stated, size is 0 in pixels and the pane is not auto-hidden.
        /// </summary>
        IDockState CreateSideDockState(Type viewModelType, IList<IDataIdInformation> dataIds, DockItemShowMethodType showMethod,
            Guid targetId, DockPositionType dockPosition, DockType side, double size = 0,
            SplitterUnitType sizeType = SplitterUnitType.Pixel, bool isAutoHide = false);

        IShowActionData CreateShowActionData(ShowActionType type, int source, DockPositionType dockPosition,
            DockItemShowMethodType showMethod, int target, DockType side, double size, SplitterUnitType sizeType,
            double top, double left, double height, double width, int groupNo, int index, bool isAutoHide);

        IColumnInformation CreateColumnInformation(int index, DataGridLengthUnitType sizeType, double width);

        IFloatingData CreateFloatingData(double height, double width, double top, double left, int groupNo);

        IDataIdInformation CreateDataIdInformation(Type type, Guid id);
    }
}
