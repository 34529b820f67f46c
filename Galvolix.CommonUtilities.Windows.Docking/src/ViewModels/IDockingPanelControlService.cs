using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Docking.ViewModels
{
    /// <summary>
    /// Shows and closes dock items. Show brings up the item of view model type TDockItem that shows
    /// dataIds (an existing one is activated), at dockPosition (by default where it was first
    /// shown), and calls callback with its view model.
    /// </summary>
    public interface IDockingPanelControlService
    {
        void Show<TDockItem>() where TDockItem : class, IDockItemViewModel;

        void Show<TDockItem>(Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel;

        void Show<TDockItem>(DockPositionType dockPosition) where TDockItem : class, IDockItemViewModel;

        void Show<TDockItem>(List<IDataIdInformation> dataIds) where TDockItem : class, IDockItemViewModel;

        void Show<TDockItem>(DockPositionType dockPosition, Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel;

        void Show<TDockItem>(DockPositionType dockPosition, List<IDataIdInformation> dataIds) where TDockItem : class, IDockItemViewModel;

        void Show<TDockItem>(List<IDataIdInformation> dataIds, Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel;

        void Show<TDockItem>(DockPositionType dockPosition, List<IDataIdInformation> dataIds, Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel;

        /// <summary>
        /// Closes the dock item with this id.
        /// </summary>
        void Close(Guid id);
    }
}
