/*
 * Keeps the ordered list of dock states for a project, plus a separately cloned set of defaults,
 * and keeps them consistent as panes move. Changes arrive through direct calls or through three
 * messenger requests registered in the constructor, and each addition, removal or clear is
 * announced back on the same messenger. A show-action update copies the new layout into one state,
 * recomputes which state it targets, and moves it to the end of the list, so GetDockStateId, which
 * keeps the last match, prefers it. When a state leaves a position, the states attached to it are
 * re-homed to a successor, and each affected dock position is re-checked for an anchor state of
 * type NewTab or Floating. Dispose clears the states and unregisters the handlers.
 */
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.Windows.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Screen;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Exceptions;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.Project;

internal class ProjectDisplayStateVault : IProjectDisplayStateVault
{
    private readonly IMessenger _messenger;

    /// <summary>
    /// Starts as the UTC time of construction; SetCreatedDateTime can replace it with any value,
    /// which is stored as given and not converted to UTC.
    /// </summary>
    public DateTime CreatedDateTime { get; private set; } = DateTime.UtcNow;
    /// <summary>
    /// Registers this instance as recipient for the three request messages; the handlers stay
    /// active until Dispose(true) unregisters them.
    /// </summary>
    public ProjectDisplayStateVault(IMessenger messenger)
    {
        _messenger = messenger;
        _messenger.Register<UpdateShowActionDataRequestMessage>(this, UpdateShowAction);
        _messenger.Register<UpdateAllDockStatesRequestMessage>(this, UpdateAllDockStates);
        _messenger.Register<DockItemFloatingDataChangedMessage>(this, UpdateFloatingData);
    }

    #region Dispose
    /// <summary>
    /// Runs only when Dispose was not called; passing false skips clearing and unregistering, so
    /// only the disposed flag is set.
    /// </summary>
    ~ProjectDisplayStateVault()
    {
        Dispose(false);
    }

    private bool _disposedValue;

    /// <summary>
    /// Cleanup happens once because the flag blocks a second pass. Clearing sends
    /// DockStatesClearedMessage only when states exist, and failures in either step are swallowed
    /// so unregistering still runs after a failed clear.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                try
                {
                    if (_dockStates.Count > 0)
                    {
                        ClearDockStates();
                    }

                }
                catch (Exception)
                {
                    // no-op
                }
                try
                {
                    _messenger.Unregister<UpdateShowActionDataRequestMessage>(this);
                    _messenger.Unregister<UpdateAllDockStatesRequestMessage>(this);
                    _messenger.Unregister<DockItemFloatingDataChangedMessage>(this);
                }
                catch (Exception)
                {
                    // no-op
                }
            }

            _disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    #endregion

    public void SetCreatedDateTime(DateTime dateTime)
    {
        CreatedDateTime = dateTime;
    }

    #region DockState
    /// <summary>
    /// Live states in display order; the default list holds only clones, installed by
    /// SetDefaultDockStates.
    /// </summary>
    private readonly List<IDockState> _dockStates = [];
    private readonly List<IDockState> _defaultDockStates = [];
    /// <summary>
    /// Returns a new collection copied from the live list, so callers can enumerate it while the
    /// vault adds, removes or reorders states.
    /// </summary>
    public IEnumerable<IDockState> GetDockStates()
    {
        return [.. _dockStates];
    }

    /// <summary>
    /// Clears first, which sends DockStatesClearedMessage even when the list was already empty,
    /// then adds through TryAddDockState, so duplicates in the input are dropped silently rather
    /// than thrown.
    /// </summary>
    public void SetDockStates(IEnumerable<IDockState> dockStates)
    {
        ClearDockStates();
        AddDockStates(dockStates);
    }

    public void AddDockStates(IEnumerable<IDockState> dockStates)
    {
        foreach (var dockState in dockStates)
        {
            TryAddDockState(dockState);
        }
    }

    /// <summary>
    /// Rejects a state whose Id is already present or whose view model type and data ids match an
    /// existing state; with an empty list the loop does not run and the state is added directly.
    /// Each successful add is announced with DockStateAddedMessage.
    /// </summary>
    public void AddDockState(IDockState dockState)
    {
        foreach (var item in _dockStates)
        {
            if (item.Id == dockState.Id)
            {
                throw new DockStateAlreadyExistsException();
            }

            if (GetDockState(dockState.ViewModelType, dockState.DataIds) is not null)
            {
                throw new DockStateAlreadyExistsException();
            }
        }

        _dockStates.Add(dockState);
        _messenger.Send(new DockStateAddedMessage(dockState));
    }

    /// <summary>
    /// Removing inside the foreach works only because the method returns right after; an unknown id
    /// throws RemoveDockStateNotFoundException.
    /// </summary>
    public void RemoveDockState(Guid id)
    {
        foreach (var item in _dockStates)
        {
            if (item.Id == id)
            {
                _dockStates.Remove(item);
                _messenger.Send(new DockStateRemovedMessage(id));
                return;
            }
        }

        throw new RemoveDockStateNotFoundException(id);
    }

    /// <summary>
    /// Both indexes must lie in 0..Count-1. The item is removed first and reinserted at newIndex in
    /// the shortened list, so for [A, B, C] moving 0 to 2 gives [B, C] and then [B, C, A]. Moves
    /// send no message.
    /// </summary>
    public void MoveDockState(int oldIndex, int newIndex)
    {
        ArgumentOutOfRangeException.ThrowIfGreaterThan(newIndex, _dockStates.Count - 1);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(oldIndex, _dockStates.Count - 1);
        ArgumentOutOfRangeException.ThrowIfNegative(newIndex);
        ArgumentOutOfRangeException.ThrowIfNegative(oldIndex);

        if (oldIndex == newIndex)
        {
            return;
        }

        var displayState = _dockStates[oldIndex];
        _dockStates.RemoveAt(oldIndex);

        if (newIndex > _dockStates.Count)
        {
            _dockStates.Add(displayState);
        }
        else
        {
            _dockStates.Insert(newIndex, displayState);
        }
    }

    /// <summary>
    /// The target index is validated before the search, so a bad index throws even for an unknown
    /// id; an unknown id with a valid index throws ArgumentException.
    /// </summary>
    public void MoveDockState(Guid id, int index)
    {
        ArgumentOutOfRangeException.ThrowIfGreaterThan(index, _dockStates.Count - 1);
        ArgumentOutOfRangeException.ThrowIfNegative(index);
        var oldIndex = 0;
        var isCanMove = false;

        foreach (var displayState in _dockStates)
        {
            if (id == displayState.Id)
            {
                oldIndex = _dockStates.IndexOf(displayState);
                isCanMove = true;
            }
        }

        if (!isCanMove)
        {
            throw new ArgumentException("The specified ID does not exist.");
        }

        MoveDockState(oldIndex, index);
    }

    /// <summary>
    /// Same duplicate rules as AddDockState, but a duplicate is reported by returning false instead
    /// of throwing.
    /// </summary>
    public bool TryAddDockState(IDockState dockState)
    {
        foreach (var item in _dockStates)
        {
            if (item.Id == dockState.Id)
            {
                return false;
            }

            if (GetDockState(dockState.ViewModelType, dockState.DataIds) is not null)
            {
                return false;
            }
        }

        _dockStates.Add(dockState);
        _messenger.Send(new DockStateAddedMessage(dockState));
        return true;
    }

    /// <summary>
    /// Returns false for an unknown id; otherwise removes the first match and sends
    /// DockStateRemovedMessage.
    /// </summary>
    public bool TryRemoveDockState(Guid id)
    {
        foreach (var item in _dockStates)
        {
            if (item.Id == id)
            {
                _dockStates.Remove(item);
                _messenger.Send(new DockStateRemovedMessage(id));
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans the whole list and keeps the last match, so when several states share a source number
    /// the one nearest the end wins; Guid.Empty means no state has that source.
    /// </summary>
    public Guid GetDockStateId(int source)
    {
        var result = Guid.Empty;
        foreach (var item in _dockStates)
        {
            if (item.ShowActionData.Source == source)
            {
                result = item.Id;
            }
        }

        return result;
    }

    public IDockState? GetDockState(Guid id)
    {
        foreach (var item in _dockStates)
        {
            if (item.Id == id)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first state whose view model type equals the given type and whose data ids
    /// match; this pair is the identity, besides Id, that the add methods check.
    /// </summary>
    public IDockState? GetDockState(Type viewModelType, IEnumerable<IDataIdInformation> dataIds)
    {
        foreach (var item in _dockStates)
        {
            if (item.IsMatchDataIds(dataIds) && item.ViewModelType.Equals(viewModelType))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Stores clones made with the messenger rather than the given instances, so later edits to
    /// live states do not change the defaults.
    /// </summary>
    public void SetDefaultDockStates(IEnumerable<IDockState> dockStates)
    {
        _defaultDockStates.Clear();
        foreach (var item in dockStates)
        {
            _defaultDockStates.Add((IDockState)item.Clone(_messenger));
        }
    }

    /// <summary>
    /// Clones the defaults again before installing them, so the stored defaults stay untouched and
    /// can be reset to repeatedly; installing goes through SetDockStates, which sends a cleared
    /// message and one added message per state.
    /// </summary>
    public void ResetDockStates()
    {
        var updateList = new List<IDockState>();
        foreach (var item in _defaultDockStates)
        {
            updateList.Add((IDockState)item.Clone(_messenger));
        }
        SetDockStates(updateList);
    }

    #endregion

    /// <summary>
    /// Collects the ids of floating states whose stored rectangle is not within screen bounds, then
    /// removes them in a second loop, since removing during the first foreach would break its
    /// enumeration.
    /// </summary>
    internal void UpdateFloatingDockStates()
    {
        var removeList = new List<Guid>();
        foreach (var item in _dockStates)
        {
            if (item.DockPosition == DockPositionType.Floating)
            {
                if (!IsScreenArea(item.ShowActionData.FloatingData.Top, item.ShowActionData.FloatingData.Left, item.ShowActionData.FloatingData.Height, item.ShowActionData.FloatingData.Width))
                {
                    removeList.Add(item.Id);
                }
            }
        }
        foreach (var item in removeList)
        {
            TryRemoveDockState(item);
        }
    }

    private void ClearDockStates()
    {
        _dockStates.Clear();
        _messenger.Send(new DockStatesClearedMessage());
    }

    /// <summary>
    /// Forwards the request, taking source and target from the show action data carried in the
    /// message.
    /// </summary>
    private void UpdateShowAction(object sender, UpdateShowActionDataRequestMessage message)
    {
        UpdateShowAction(message.Id, message.ShowActionData, message.ShowActionData.Source, message.ShowActionData.Target);
    }

    private void UpdateAllDockStates(object sender, UpdateAllDockStatesRequestMessage message)
    {
        UpdateAllDockStates(message.SourceId, message.BeforeShowAction, message.NewShowAction, message.BeforeDockPosition, message.NewDockPosition);
    }

    /// <summary>
    /// Order matters: states attached to the moving one are re-homed while it still carries its old
    /// layout, then the new layout is applied, then dock positions are re-checked. When the
    /// position changed from something other than None, the old position is re-checked too, since
    /// it may have lost its anchor. With no earlier show action, re-homing is skipped.
    /// </summary>
    private void UpdateAllDockStates(Guid sourceId, IShowActionData beforeShowAction, IShowActionData newShowAction, DockPositionType beforeDockPosition, DockPositionType newDockPosition)
    {

        if (beforeShowAction is not null)
        {
            UpdateDockStateTargets(sourceId, beforeShowAction, newShowAction);
        }

        UpdateShowAction(sourceId, newShowAction, newShowAction.Source, newShowAction.Target);

        if (beforeDockPosition != newDockPosition && beforeDockPosition != DockPositionType.None)
        {
            UpdateBasicDockPosition(beforeDockPosition);
            UpdateBasicDockPosition(newDockPosition);


        }
        else
        {
            UpdateBasicDockPosition(newDockPosition);

        }
    }

    /// <summary>
    /// Every state in the same floating group as the message receives the message's floating data.
    /// </summary>
    private void UpdateFloatingData(object sender, DockItemFloatingDataChangedMessage message)
    {
        var updateItemList = _dockStates.Where((x) => x.ShowActionData.FloatingData.FloatingGroupNo == message.FloatingData.FloatingGroupNo);

        foreach (var item in updateItemList)
        {
            item.ShowActionData.SetFloatingData(message.FloatingData);
        }
    }

    /// <summary>
    /// A NewTab that stays NewTab at the same dock position keeps its attachments, so nothing is
    /// re-homed. Otherwise the states whose TargetId is the moved state's id go to
    /// UpdateShowActions, which needs a non-empty list, hence the early return.
    /// </summary>
    private void UpdateDockStateTargets(Guid targetId, IShowActionData beforeShowAction, IShowActionData newShowAction)
    {
        if (newShowAction.Type == ShowActionType.NewTab && beforeShowAction.Type == ShowActionType.NewTab && beforeShowAction.DockPosition == newShowAction.DockPosition)
        {
            return;
        }

        var updateList = _dockStates.Where((x) => x.TargetId == targetId).ToList();
        if (updateList.Count == 0)
        {
            return;
        }
        UpdateShowActions(beforeShowAction, updateList);
    }

    /// <summary>
    /// Returns quietly for an unknown id. After copying the layout, TargetId is recomputed: for
    /// Tabbed or SidePane it becomes the id of the state whose source number equals target
    /// (Guid.Empty if none), and for other types it is cleared to Guid.Empty. The state is then
    /// moved to the last index; Count-1 is valid because the state was found in the list.
    /// </summary>
    private void UpdateShowAction(Guid id, IShowActionData showActionData, int source, int target)
    {
        var dockState = GetDockState(id);
        if (dockState is null)
        {
            return;
        }
        UpdateShowAction(dockState, showActionData, source, target);
        var newTargetId = Guid.Empty;
        if (showActionData.Type is ShowActionType.Tabbed or ShowActionType.SidePane)
        {
            newTargetId = GetDockStateId(target);
        }
        dockState.SetTargetId(newTargetId);
        MoveDockState(dockState.Id, _dockStates.Count - 1);
    }

    /// <summary>
    /// Type, dock position and source are copied for every type. Floating also copies the four
    /// geometry values but not the group number, SidePane copies side, auto-hide, size, size type
    /// and target, Tabbed copies target and tab index, and NewTab copies nothing more.
    /// </summary>
    private static void UpdateShowAction(IDockState dockState, IShowActionData showAction, int source, int target)
    {
        dockState.ShowActionData.SetType(showAction.Type);
        dockState.ShowActionData.SetDockPosition(showAction.DockPosition);
        dockState.ShowActionData.SetSource(source);

        switch (showAction.Type)
        {
            case ShowActionType.Floating:
                dockState.ShowActionData.FloatingData.SetHeight(showAction.FloatingData.Height);
                dockState.ShowActionData.FloatingData.SetWidth(showAction.FloatingData.Width);
                dockState.ShowActionData.FloatingData.SetLeft(showAction.FloatingData.Left);
                dockState.ShowActionData.FloatingData.SetTop(showAction.FloatingData.Top);
                break;
            case ShowActionType.SidePane:
                dockState.ShowActionData.SetSide(showAction.Side);
                dockState.ShowActionData.SetIsAutoHide(showAction.IsAutoHide);
                dockState.ShowActionData.SetSize(showAction.Size);
                dockState.ShowActionData.SetSizeType(showAction.SizeType);
                dockState.ShowActionData.SetTarget(target);
                break;
            case ShowActionType.Tabbed:
                dockState.ShowActionData.SetTarget(target);
                dockState.ShowActionData.SetIndex(showAction.Index);
                break;
        }
    }

    /// <summary>
    /// Picks the successor that takes over the departing layout: the Tabbed state with the lowest
    /// tab index (the first one on ties, since the comparison is strict), else the last SidePane
    /// state, else the first state in the list. The successor keeps its own source number but takes
    /// the departing layout's target, and all other states in the list then point at it.
    /// </summary>
    private void UpdateShowActions(IShowActionData showActionData, List<IDockState> updateList)
    {
        IDockState? sourceDockState = null;

        var tabbedList = updateList.Where(x => x.ShowActionData.Type == ShowActionType.Tabbed);
        var sidepaneList = updateList.Where(x => x.ShowActionData.Type == ShowActionType.SidePane);

        if (tabbedList.Any())
        {
            var minIndexItem = tabbedList.First();
            foreach (var item in tabbedList)
                if (minIndexItem.ShowActionData.Index > item.ShowActionData.Index)
                    minIndexItem = item;

            sourceDockState = minIndexItem;
        }
        else if (sidepaneList.Any())
        {
            sourceDockState = sidepaneList.Last();
        }

        sourceDockState ??= updateList.First();

        UpdateShowAction(sourceDockState.Id, showActionData, sourceDockState.ShowActionData.Source, showActionData.Target);
        UpdateTargets(sourceDockState.Id, sourceDockState.ShowActionData.Source, updateList);
    }

    /// <summary>
    /// Makes sure a dock position has an anchor, meaning a state of type NewTab or Floating there.
    /// If one exists, the states attached to it are checked, and the first that can swap with it
    /// becomes the new anchor.
    /// </summary>
    private void UpdateBasicDockPosition(DockPositionType dockPosition)
    {
        var sourceDockState = GetDockStateForDockPosition(dockPosition);

        if (sourceDockState is null)
        {
            // Without an anchor, the first state in list order at this position becomes one, typed
            // Floating for the Floating position and NewTab for any other.
            var relatedList = _dockStates.Where((x) => x.DockPosition == dockPosition).ToList();
            if (relatedList.Count > 0)
            {
                var item = relatedList.First();
                item.SetDockPosition(dockPosition);
                if (dockPosition == DockPositionType.Floating)
                {
                    item.ShowActionData.SetType(ShowActionType.Floating);
                }
                else
                {
                    item.ShowActionData.SetType(ShowActionType.NewTab);
                }
            }
            return;
        }
        var updateList = _dockStates.Where((x) => x.TargetId == sourceDockState.Id).ToList();

        var isSuccessUpdate = false;

        // A SidePane that cannot swap is skipped, and a Tabbed one that cannot swap also falls
        // through to the next item. After a Tabbed swap, tab indexes at that position are
        // renumbered and the remaining attached states are re-pointed at the promoted tab.
        foreach (var item in updateList)
        {
            if (item.ShowActionData.Type == ShowActionType.SidePane)
            {
                isSuccessUpdate = TryUpdateBasicDockPositionForSidePane(sourceDockState, item);

                if (isSuccessUpdate)
                {
                    break;
                }
                else
                {
                    continue;
                }

            }
            if (item.ShowActionData.Type == ShowActionType.Tabbed)
            {
                isSuccessUpdate = TryUpdateBasicDockPositionForTabbed(sourceDockState, item);
                if (isSuccessUpdate)
                {
                    UpdateTabIndex(item.DockPosition);
                    UpdateTargets(item.Id, item.ShowActionData.Source, updateList);
                    break;
                }


            }
        }

        // Repeats with the promoted state as anchor, so further Left or Top panes and index-0 tabs
        // attached to it get the same treatment.
        if (isSuccessUpdate)
        {
            UpdateBasicDockPosition(dockPosition);
        }

    }

    /// <summary>
    /// Only a pane on the Left or Top of the anchor is swapped: the pane takes the anchor's layout,
    /// and the anchor becomes a pane on the opposite side (Right or Bottom) attached to the former
    /// pane. The layout is cloned before the first update because that update overwrites the pane's
    /// show action data in place.
    /// </summary>
    private bool TryUpdateBasicDockPositionForSidePane(IDockState target, IDockState source)
    {
        var newSource = source.ShowActionData.Clone();

        if (newSource.Side == DockType.Left)
        {
            newSource.SetSide(DockType.Right);
        }
        else if (newSource.Side == DockType.Top)
        {
            newSource.SetSide(DockType.Bottom);
        }
        else
        {
            return false;
        }
        UpdateShowAction(source.Id, target.ShowActionData, source.ShowActionData.Source, target.ShowActionData.Target);
        UpdateShowAction(target.Id, newSource, target.ShowActionData.Source, source.ShowActionData.Source);
        return true;
    }

    /// <summary>
    /// Only the tab at index 0 is swapped: it takes the anchor's layout, and the anchor becomes a
    /// tab at index 1 attached to it. The clone is taken first for the same in-place overwrite
    /// reason as in the side-pane case.
    /// </summary>
    private bool TryUpdateBasicDockPositionForTabbed(IDockState target, IDockState source)
    {
        if (source.ShowActionData.Index != 0)
        {
            return false;
        }

        var newShowAction = source.ShowActionData.Clone();
        newShowAction.SetIndex(1);

        UpdateShowAction(source.Id, target.ShowActionData, source.ShowActionData.Source, target.ShowActionData.Target);
        UpdateShowAction(target.Id, newShowAction, target.ShowActionData.Source, source.ShowActionData.Source);

        return true;
    }

    /// <summary>
    /// Returns the first state in list order whose type is NewTab or Floating and whose dock
    /// position matches; null means the position has no anchor.
    /// </summary>
    private IDockState? GetDockStateForDockPosition(DockPositionType dockPosition)
    {
        return _dockStates.FirstOrDefault((x) => IsValid(x, dockPosition));

        static bool IsValid(IDockState dockState, DockPositionType dockPosition)
        {
            return dockState.ShowActionData.Type is ShowActionType.NewTab or ShowActionType.Floating && dockState.DockPosition == dockPosition;
        }
    }

    /// <summary>
    /// Skips the new target itself. Every other state gets the TargetId, and only SidePane and
    /// Tabbed states also get the numeric target, matching the types for which UpdateShowAction
    /// copies a target.
    /// </summary>
    private static void UpdateTargets(Guid targetId, int source, List<IDockState> dockStates)
    {
        foreach (var item in dockStates)
        {
            if (item.Id == targetId)
            {
                continue;
            }
            item.SetTargetId(targetId);
            if (item.ShowActionData.Type is ShowActionType.SidePane or ShowActionType.Tabbed)
            {
                item.ShowActionData.SetTarget(source);
            }
        }
    }

    /// <summary>
    /// Orders the tab indexes of Tabbed states at one position by their list order, using
    /// bubble-sort passes that swap index values, not list items; for indexes [2, 0, 1] the first
    /// pass gives [0, 2, 1] and then [0, 1, 2]. When two neighbours have equal indexes the later
    /// one is raised by one, so [1, 1] becomes [1, 2].
    /// </summary>
    private void UpdateTabIndex(DockPositionType dockPosition)
    {
        var updateList = _dockStates.Where((x) => x.ShowActionData.Type == ShowActionType.Tabbed && x.DockPosition == dockPosition).ToList();

        for (var i = 0; i < updateList.Count; i++)
        {
            for (var j = 1; j < updateList.Count - i; j++)
            {
                var showAction = updateList[j].ShowActionData;
                var previousShowAction = updateList[j - 1].ShowActionData;
                if (previousShowAction.Index > showAction.Index)
                {
                    var showActionIndex = showAction.Index;
                    showAction.SetIndex(previousShowAction.Index);
                    previousShowAction.SetIndex(showActionIndex);
                }
                else if (previousShowAction.Index == showAction.Index)
                {
                    var showActionIndex = showAction.Index;
                    showAction.SetIndex(showActionIndex + 1);
                }
            }
        }
    }
    /// <summary>
    /// The double coordinates are truncated to int and passed as x = left, y = top, width and
    /// height to the screen-bounds check.
    /// </summary>
    private static bool IsScreenArea(double top, double left, double height, double width)
    {
        return ScreenBoundsValidator.IsWindowWithinScreenBounds(new System.Drawing.Rectangle((int)left, (int)top, (int)width, (int)height));
    }
}
