using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project
{
    /// <summary>
    /// Holds the dock states of a project and tells the changes (DockStateAddedMessage,
    /// DockStateRemovedMessage).
    /// </summary>
    public interface IProjectDisplayStateVault : IProjectDisplayState, IDisposable
    {
        void SetCreatedDateTime(DateTime dateTime);

        void SetDockStates(IEnumerable<IDockState> dockStates);

        void AddDockStates(IEnumerable<IDockState> dockStates);

        void AddDockState(IDockState dockState);

        void RemoveDockState(Guid id);

        void MoveDockState(int oldIndex, int newIndex);

        void MoveDockState(Guid id, int index);

        bool TryAddDockState(IDockState dockState);

        bool TryRemoveDockState(Guid id);

        Guid GetDockStateId(int source);

        IDockState GetDockState(Guid id);

        IDockState GetDockState(Type viewModelType, IEnumerable<IDataIdInformation> dataIds);

        void SetDefaultDockStates(IEnumerable<IDockState> dockStates);

        /// <summary>
        /// Puts the default dock states back.
        /// </summary>
        void ResetDockStates();
    }
}
