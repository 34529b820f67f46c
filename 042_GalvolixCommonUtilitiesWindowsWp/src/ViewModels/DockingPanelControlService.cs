/*
 * Lets view-model code ask for a dock item to be shown or closed without holding a reference to
 * the docking control. Each request is sent as a message over the injected messenger, and the
 * recipient of that message does the work. Every Show overload funnels into the three-argument
 * one. Missing arguments are filled with AtPanelFirstShown, a new empty data-id list and a
 * callback that does nothing.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Messages;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels
{
    internal class DockingPanelControlService : IDockingPanelControlService
    {
        private readonly IMessenger _messenger;

        public DockingPanelControlService(IMessenger messenger)
        {
            _messenger = messenger;
        }

        /// <inheritdoc/>
        public void Show<TDockItem>() where TDockItem : class, IDockItemViewModel
            => Show<TDockItem>(DockPositionType.AtPanelFirstShown, new List<IDataIdInformation>(), _ => { });

        /// <inheritdoc/>
        public void Show<TDockItem>(Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel
            => Show(DockPositionType.AtPanelFirstShown, new List<IDataIdInformation>(), callback);

        /// <inheritdoc/>
        public void Show<TDockItem>(DockPositionType dockPosition) where TDockItem : class, IDockItemViewModel
            => Show<TDockItem>(dockPosition, new List<IDataIdInformation>(), _ => { });

        /// <inheritdoc/>
        public void Show<TDockItem>(List<IDataIdInformation> dataIds) where TDockItem : class, IDockItemViewModel
            => Show<TDockItem>(DockPositionType.AtPanelFirstShown, dataIds, _ => { });

        /// <inheritdoc/>
        public void Show<TDockItem>(DockPositionType dockPosition, Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel
            => Show<TDockItem>(dockPosition, new List<IDataIdInformation>(), callback);

        /// <inheritdoc/>
        public void Show<TDockItem>(DockPositionType dockPosition, List<IDataIdInformation> dataIds) where TDockItem : class, IDockItemViewModel
            => Show<TDockItem>(dockPosition, dataIds, _ => { });

        /// <inheritdoc/>
        public void Show<TDockItem>(List<IDataIdInformation> dataIds, Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel
            => Show<TDockItem>(DockPositionType.AtPanelFirstShown, dataIds, callback);
        
        /// <inheritdoc/>
        public void Show<TDockItem>(DockPositionType dockPosition, List<IDataIdInformation> dataIds, Action<TDockItem> callback) where TDockItem : class, IDockItemViewModel
        {
            // The message is sent with the non-generic base class as its message type. Recipients
            // therefore register once for DockItemShowRequestMessage and receive requests for any
            // TDockItem. The callback runs only when the recipient invokes Callback after creating
            // the view model.
            _messenger.Send<DockItemShowRequestMessage>(new DockItemShowRequestMessage<TDockItem>(dockPosition, dataIds, callback));
        }

        public void Close(Guid id)
        {
            // The item to close is identified only by its Guid. This is the same Id that
            // ShowActionDataChangedMessage carries.
            _messenger.Send(new DockItemCloseRequestMessage(id));
        }
    }
}
