/*
 * Holds the saved docking state of one view: its view model type, its own id, the id of the target
 * it attaches to, a set of data ids, dock position, show-action data, selected type and column
 * informations. Most setters only assign. Changing the target id is the one change that publishes
 * a message, and only when the value really differs. Data ids stay unique by Equals and column
 * informations stay unique by Index, with the first entry kept. IsMatchDataIds compares the stored
 * ids with another collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data
{
    internal class DockState : IDockState
    {
        private readonly IMessenger _messenger;
        /// <summary>
        /// Starts with a fresh random Id, an empty TargetId as "no target", no dock position, a
        /// default ShowActionData and empty lists; the messenger is used only for target-id
        /// changes.
        /// </summary>
        public DockState(IMessenger messenger, Type viewModelType)
        {
            _messenger = messenger;

            ViewModelType = viewModelType;
            Id = Guid.NewGuid();
            TargetId = Guid.Empty;
            DataIds = new List<IDataIdInformation>();
            DockPosition = DockPositionType.None;
            ShowActionData = new ShowActionData();

            ColumnInformations = new List<IColumnInformation>();
        }

        public Type ViewModelType { get; private set; }
        public Guid Id { get; private set; }
        public Guid TargetId { get; private set; }
        public IList<IDataIdInformation> DataIds { get; }
        public DockPositionType DockPosition { get; private set; }
        public IShowActionData ShowActionData{ get; private set; }
        public SelectedType SelectedType { get; private set; }
        public IList<IColumnInformation> ColumnInformations { get; }

        public void SetId(Guid id)
        {
            Id = id;
        }

        /// <summary>
        /// Returns early on an unchanged id, so no message is sent; otherwise the message carries
        /// this state, its Id, the old and the new target, e.g. Empty then G gives before Empty,
        /// after G.
        /// </summary>
        public void SetTargetId(Guid targetId)
        {
            if (TargetId.Equals(targetId))
            {
                return;
            }

            var beforeTargetId = TargetId;
            TargetId = targetId;

            // Sent after TargetId is assigned, so a receiver reading this state already sees the
            // new target.
            _messenger.Send(new DockStateTargetIdChangedMessage(this, nameof(TargetId), Id, beforeTargetId, TargetId));
        }

        public void SetDockPosition(DockPositionType dockPosition)
        {
            DockPosition = dockPosition;
        }

        /// <summary>
        /// Stores the given object itself, so later changes made through that reference show up
        /// here.
        /// </summary>
        public void SetShowActionData(IShowActionData showActionData)
        {
            ShowActionData = showActionData;
        }

        /// <summary>
        /// Clears and refills the existing list instead of replacing it, so references to
        /// ColumnInformations held elsewhere stay current; duplicates in the input are dropped by
        /// AddColumnInformation.
        /// </summary>
        public void SetColumnInformations(IList<IColumnInformation> columnInformations)
        {
            ColumnInformations.Clear();
            AddColumnInformations(columnInformations);
        }

        public void AddColumnInformations(IList<IColumnInformation> columnInformations)
        {
            foreach (var columnInformation in columnInformations)
            {
                AddColumnInformation(columnInformation);
            }
        }

        /// <summary>
        /// Any item whose Index is already present is ignored, so the first one wins, e.g. adding
        /// indexes 0, 1, 0 keeps two entries.
        /// </summary>
        public void AddColumnInformation(IColumnInformation columnInformation)
        {
            foreach (var before in ColumnInformations)
            {
                if (before.Index == columnInformation.Index)
                {
                    return;
                }
            }

            ColumnInformations.Add(columnInformation);
        }

        public void SetSelectedType(SelectedType selectedType)
        {
            SelectedType = selectedType;
        }

        public void SetViewModelType(Type viewModelType)
        {
             ViewModelType = viewModelType;
        }

        /// <summary>
        /// Clear then add drops duplicates by Equals, so setting {A, A, B} stores two ids.
        /// </summary>
        public void SetDataIds(IEnumerable<IDataIdInformation> dataIds)
        {
            DataIds.Clear();

            AddDataIds(dataIds);
        }

        public void AddDataIds(IEnumerable<IDataIdInformation> dataIds)
        {
            foreach (var dataId in dataIds)
            {
                AddDataId(dataId);
            }
        }

        public void AddDataId(IDataIdInformation dataId)
        {
            foreach (var before in DataIds)
            {
                if (before.Equals(dataId))
                {
                    return;
                }
            }

            DataIds.Add(dataId);
        }

        /// <summary>
        /// Compares counts first, then looks up each given id among the stored ones by Equals;
        /// dataIds is enumerated twice, once by Count() and once by the loop.
        /// </summary>
        public bool IsMatchDataIds(IEnumerable<IDataIdInformation> dataIds)
        {
            if (dataIds.Count() != DataIds.Count)
            {
                return false;
            }

            foreach (var dataId in dataIds)
            {
                bool isMatch = false;
                foreach(var before in DataIds)
                {
                    if (dataId.Equals(before))
                    {
                        isMatch = true;
                    }
                }

                if(!isMatch)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
