/*
 * Holds the docked panels of a WPF docking host as a collection of item view models, built from
 * dock states kept in a ProjectDisplayStateVault, together with the four splitter distances and
 * the dock z-order. Messages received through the messenger show, close, rebuild or reset those
 * panels, and each handler runs its work on the application dispatcher because the collection is
 * bound to the view. A rebuild sorts states into plain ones, ones docked against a target and ones
 * floating over a target, then builds the targeted ones only once their target exists. A
 * ProjectDisplayStateChangedMessage must supply the vault before any handler that reads it runs.
 * The view must raise the Loaded command before update requests take effect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Properties;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Messages;
using DevZest.Windows;
using DevZest.Windows.Docking;
using Microsoft.Extensions.DependencyInjection;
using static Galvolix.Logging.GalvolixLogger;
using Dock = System.Windows.Controls.Dock;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Extensions;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;

public abstract partial class DockControlPanelViewModelBase
    : ObservableRecipient,
        IRecipient<ProjectDisplayStateChangedMessage>,
        IRecipient<DockItemShowRequestMessage>,
        IRecipient<DockingUpdateRequestMessage>,
        IRecipient<DockItemCloseRequestMessage>,
        IRecipient<ResetDisplayRequestMessage>,
        IRecipient<DockStatesClearedMessage>
{
    /// <summary>
    /// Fallback splitter size, used when a saved distance is zero or negative and when the display
    /// is reset.
    /// </summary>
    private const double DefaultDistance = 200;

    [ObservableProperty] private ObservableCollection<IDockItemViewModel> _dockItemViewModels = [];

    [ObservableProperty] private IDockItemViewModel? _selectedDockItemViewModel;

    [ObservableProperty] private SplitterDistance _bottomSplitterDistance = new(DefaultDistance);

    [ObservableProperty] private SplitterDistance _topSplitterDistance = new(DefaultDistance);

    [ObservableProperty] private SplitterDistance _leftSplitterDistance = new(DefaultDistance);

    [ObservableProperty] private SplitterDistance _rightSplitterDistance = new(DefaultDistance);

    [ObservableProperty] private DockTreeZOrder _dockTreeZOrder;

    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// Stays null until a ProjectDisplayStateChangedMessage supplies a vault, so the getter below
    /// hands back null until then.
    /// </summary>
    private ProjectDisplayStateVault? _projectDisplayStateVault;

    private ProjectDisplayStateVault ProjectDisplayStateVault
    {
        get => _projectDisplayStateVault!;
        // The setter rejects null, so once a vault has been set it can be replaced but never
        // cleared.
        set => _projectDisplayStateVault = value ?? throw new ArgumentNullException(nameof(value));

    }

    /// <summary>
    /// False until the first Loaded command has run OnLoaded; DockingUpdateRequestMessage is
    /// ignored while it is false.
    /// </summary>
    protected bool IsLoad { get; private set; }

    private readonly IDockControlState _dockControlState;
    private readonly IDockingDataCreator _dockingDataCreator;

    public DockControlPanelViewModelBase(
        IMessenger messenger,
        IServiceProvider serviceProvider,
        IDockControlState dockControlState,
        IDockingDataCreator dockingDataCreator)
        : base(messenger)
    {
        _serviceProvider = serviceProvider;
        _dockControlState = dockControlState;
        _dockingDataCreator = dockingDataCreator;

        // Activating the recipient registers it with the messenger for every IRecipient message
        // listed above, so messages are delivered from construction on.
        IsActive = true;

        // These take the saved values as they are, without the zero-or-negative fallback; Loaded
        // later reapplies them through CreateSplitterDistance.
        BottomSplitterDistance = new SplitterDistance(_dockControlState.BottomSplitterDistance);
        TopSplitterDistance = new SplitterDistance(_dockControlState.TopSplitterDistance);
        LeftSplitterDistance = new SplitterDistance(_dockControlState.LeftSplitterDistance);
        RightSplitterDistance = new SplitterDistance(_dockControlState.RightSplitterDistance);
    }

    protected abstract void OnLoaded();

    protected abstract void OnClear();

    [RelayCommand]
    private void Loaded(RoutedEventArgs e)
    {
        // The distances are reapplied on every Loaded event, but OnLoaded runs only on the first,
        // since WPF can raise Loaded more than once for the same element.
        SetSplitterDistances(
            _dockControlState.LeftSplitterDistance,
            _dockControlState.TopSplitterDistance,
            _dockControlState.RightSplitterDistance,
            _dockControlState.BottomSplitterDistance);

        if (IsLoad)
        {
            return;
        }

        OnLoaded();
        IsLoad = true;
    }

    public void Receive(ProjectDisplayStateChangedMessage message)
    {
        // A vault of any other type is ignored and the current vault is kept.
        if (message.ProjectDisplayStateVault is not ProjectDisplayStateVault v)
        {
            return;
        }

        ProjectDisplayStateVault = v;
    }

    public void Receive(DockingUpdateRequestMessage message)
    {
        if (!IsLoad)
        {
            return;
        }

        // Invoke is synchronous, so the sender waits until the rebuild has finished on the UI
        // thread.
        Application.Current.Dispatcher.Invoke(() => BuildDockItemViewModels());
    }

    public void Receive(DockItemShowRequestMessage message)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            // A panel already open for this view model type and these data ids is only selected,
            // never created a second time.
            if (TryGetViewModel(
                    message.ViewModelType,
                    message.DataIds,
                    out var viewModel))
            {
                SelectedDockItemViewModel = viewModel;
                return;
            }

            var dockState = ProjectDisplayStateVault.GetDockState(
                message.ViewModelType,
                message.DataIds);

            // No saved state means the panel has never been placed, so a new state at the
            // requested position is created and stored in the vault before the panel is built from
            // it.
            if (dockState is null)
            {
                dockState = _dockingDataCreator.CreateDockPositionDockState(
                    message.ViewModelType,
                    [.. message.DataIds],
                    message.DockPosition,
                    DockItemShowMethodType.New);

                ProjectDisplayStateVault.TryAddDockState(dockState);
            }

            // The callback receives the new view model before Init runs; if creation fails, the
            // callback may not be called at all.
            AddDockItemViewModel(DockItemViewModels, dockState, message.Callback);
        });
    }

    public void Receive(DockItemCloseRequestMessage message)
    {
        // The id is copied out of the message before the call hands it to the dispatcher.
        var id = message.Id;
        Application.Current.Dispatcher.Invoke(() => RemoveDockItemViewModel(id));
    }

    public void Receive(ResetDisplayRequestMessage message)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            // Unlike Loaded, this ignores the saved distances and forces all four splitters to the
            // default.
            SetSplitterDistances(DefaultDistance, DefaultDistance, DefaultDistance, DefaultDistance);
            ResetZOder();

            BuildDockItemViewModels();
        });
    }

    public void Receive(DockStatesClearedMessage message)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            // Splitter distances are left as they are here; only the subclass clear and the
            // z-order reset run.
            OnClear();

            ResetZOder();
        });
    }

    internal void RemoveDockItemViewModel(IDockItemViewModel dockItemViewModel)
    {
        RemoveDockItemViewModel(dockItemViewModel.Id);
    }

    protected void BuildDockItemViewModels()
    {
        // Targeted states wait in these lists because they can be placed only after the panel they
        // point to has been built.
        List<IDockState> targetWindowDockStates = [];
        List<IDockState> floatingWindowDockStates = [];
        List<IDockState> notTargetingUnpinDockStates = [];

        ObservableCollection<IDockItemViewModel> candidateViewModels = [];

        var selectedId = Guid.Empty;
        List<Guid> selectedIds = [];

        // Refreshes the floating states in the vault before they are read and sorted below.
        ProjectDisplayStateVault.UpdateFloatingDockStates();

        foreach (var dockState in ProjectDisplayStateVault.GetDockStates())
        {
            if (dockState.SelectedType == SelectedType.TabFocus)
            {
                selectedIds.Add(dockState.Id);
            }

            // When several states have Focus, the last one met wins.
            if (dockState.SelectedType == SelectedType.Focus)
            {
                selectedId = dockState.Id;
            }

            if (dockState.ShowActionData.Type == ShowActionType.TargetingAndDock)
            {
                targetWindowDockStates.Add(dockState);
                continue;
            }

            if (dockState.ShowActionData.Type == ShowActionType.TargetingMove)
            {
                floatingWindowDockStates.Add(dockState);
                continue;
            }

            AddDockItemViewModel(
                candidateViewModels,
                dockState,
                _ => { });
        }

        // Docked targeted states are placed before floating ones, so a floating panel can target a
        // panel docked in this pass.
        foreach (var dockState in targetWindowDockStates)
        {
            if (!ExistTargetViewModel(
                    candidateViewModels,
                    dockState.TargetId))
            {
                notTargetingUnpinDockStates.Add(dockState);
                continue;
            }

            AddDockItemViewModel(
                candidateViewModels,
                dockState,
                _ => { });
        }

        foreach (var dockState in floatingWindowDockStates)
        {
            if (!ExistTargetViewModel(
                    candidateViewModels,
                    dockState.TargetId))
            {
                notTargetingUnpinDockStates.Add(dockState);
                continue;
            }

            AddDockItemViewModel(
                candidateViewModels,
                dockState,
                _ => { });
        }

        if (notTargetingUnpinDockStates.Count != 0)
        {
            BuildNotTargetDockItemViewModels(candidateViewModels, notTargetingUnpinDockStates);
        }

        // Items already shown are released and removed one by one (the behavior closes panels only
        // on Remove, not on Reset), so a rebuild never keeps duplicates; their states stay in the vault.
        foreach (var viewModel in DockItemViewModels.ToArray())
        {
            if (viewModel is IDisposable disposable)
            {
                disposable.Dispose();
            }

            viewModel.Cleanup();
            DockItemViewModels.Remove(viewModel);
        }

        SelectedDockItemViewModel = null;
        // The new panels are built in a separate collection first and added only after the old
        // ones are released.
        DockItemViewModels.AddRange(candidateViewModels);

        // When several panels have TabFocus, the one latest in the collection ends up selected.
        foreach (var viewModel in DockItemViewModels)
        {
            foreach (var id in selectedIds)
            {
                if (viewModel.Id == id)
                {
                    SelectedDockItemViewModel = viewModel;
                }
            }
        }

        // A Focus state overrides any TabFocus choice. If neither applies, the last panel is
        // chosen; for example, panels A, B, C with no focus flags select C.
        if (selectedId != Guid.Empty && TryGetViewModel(selectedId, out var selectedViewModel))
        {
            SelectedDockItemViewModel = selectedViewModel;
        }

        if (DockItemViewModels.Any() && SelectedDockItemViewModel == null)
        {
            SelectedDockItemViewModel = DockItemViewModels.Last();
        }
    }

    protected void ClearDockItemViewModels()
    {
        // ToArray takes a copy, because each removal changes DockItemViewModels during the loop;
        // the states are also removed from the vault.
        foreach (var viewModel in DockItemViewModels.ToArray())
        {
            RemoveDockItemViewModel(viewModel.Id);
        }
    }

    /// <summary>
    /// Repeats passes until a pass places nothing. Example: A targets B, B targets C, C already
    /// built; pass one places B and defers A, the counts 2 and 1 differ, so pass two places A and
    /// the deferred list is empty.
    /// </summary>
    private void BuildNotTargetDockItemViewModels(
        ObservableCollection<IDockItemViewModel> dockItemViewModels,
        List<IDockState> dockStates)
    {
        List<IDockState> notTargetingUnpinDockStates = [];

        foreach (var dockState in dockStates)
        {
            if (!ExistTargetViewModel(
                    dockItemViewModels,
                    dockState.TargetId))
            {
                notTargetingUnpinDockStates.Add(dockState);
                continue;
            }

            ProjectDisplayStateVault.TryAddDockState(dockState);
            AddDockItemViewModel(
                dockItemViewModels,
                dockState,
                _ => { });
        }

        if (notTargetingUnpinDockStates.Count == 0)
        {
            return;
        }

        // Some state was placed in this pass, so another pass may now find its target.
        if (dockStates.Count != notTargetingUnpinDockStates.Count)
        {
            BuildNotTargetDockItemViewModels(
                dockItemViewModels,
                notTargetingUnpinDockStates);
            return;
        }

        // No progress was made, for example A and B targeting each other, so each remaining state
        // is turned into an untargeted blank placement and built.
        foreach (var dockState in notTargetingUnpinDockStates)
        {
            dockState.ShowActionData.SetType(ShowActionType.NoTargetingBlank);
            ProjectDisplayStateVault.TryAddDockState(dockState);

            AddDockItemViewModel(
                dockItemViewModels,
                dockState,
                _ => { });
        }
    }

    private static bool ExistTargetViewModel(ObservableCollection<IDockItemViewModel> dockItemViewModels
        , Guid targetId)
    {
        return dockItemViewModels.Any(x => x.Id == targetId);
    }

    private static SplitterDistance CreateSplitterDistance(double splitterDistanceValue)
    {
        // Example: 0 or -5 becomes 200, while 150 stays 150.
        if (splitterDistanceValue <= 0)
        {
            return new SplitterDistance(DefaultDistance);
        }

        return new SplitterDistance(splitterDistanceValue);
    }

    private void AddDockItemViewModel(
        ObservableCollection<IDockItemViewModel> dockItemViewModels,
        IDockState dockState, Action<object?> callback)
    {
        IDockItemViewModel viewModel;
        try
        {
            // The view model type comes from the dock state and is resolved from the service
            // provider, so it must be registered there.
            viewModel = (IDockItemViewModel)_serviceProvider.GetRequiredService(dockState.ViewModelType);

            callback(viewModel);
            viewModel.Init(dockState);
        }
        catch (Exception e)
        {
            LogError(Resource.DockItemInitExceptionMessage, e.Message);
            ProjectDisplayStateVault.TryRemoveDockState(dockState.Id);
            return;
        }

        dockItemViewModels.Add(viewModel);
    }

    /// <summary>
    /// An unknown id changes nothing; a match is disposed if it can be, cleaned up, removed and its
    /// state deleted from the vault.
    /// </summary>
    private void RemoveDockItemViewModel(Guid id)
    {
        Dispatcher.CurrentDispatcher.Invoke(() =>
        {
            foreach (var viewModel in DockItemViewModels)
            {
                if (viewModel.Id != id)
                {
                    continue;
                }

                if (viewModel is IDisposable disposable)
                {
                    disposable.Dispose();
                }

                viewModel.Cleanup();
                DockItemViewModels.Remove(viewModel);
                ProjectDisplayStateVault.TryRemoveDockState(id);

                // Leaving the loop here is required, since continuing to enumerate after Remove
                // changed the collection would throw.
                break;
            }
        });
    }

    private void SetSplitterDistances(double left, double top, double right, double bottom)
    {
        LeftSplitterDistance = CreateSplitterDistance(left);
        TopSplitterDistance = CreateSplitterDistance(top);
        RightSplitterDistance = CreateSplitterDistance(right);
        BottomSplitterDistance = CreateSplitterDistance(bottom);
    }

    private void ResetZOder()
    {
        // Sets left, top, right, bottom as the z-order used after a reset or a clear.
        DockTreeZOrder = new DockTreeZOrder(Dock.Left, Dock.Top, Dock.Right, Dock.Bottom);
    }

    private bool TryGetViewModel(
        Type viewModelType,
        IEnumerable<IDataIdInformation> dataIds,
        [MaybeNullWhen(false)] out IDockItemViewModel viewModel)
    {
        // Matches the exact runtime type, then keeps the item whose Id equals the saved state for
        // these data ids; SingleOrDefault throws if more than one item matches.
        viewModel = DockItemViewModels.Where(x => x.GetType().Equals(viewModelType)).SingleOrDefault(x =>
        {
            var displayState = ProjectDisplayStateVault.GetDockState(viewModelType, dataIds);
            return displayState is not null && displayState.Id == x.Id;
        });

        return viewModel is not null;
    }

    private bool TryGetViewModel(Guid id,
        [MaybeNullWhen(false)] out IDockItemViewModel viewModel)
    {
        // Searches only the shown panels, not the vault.
        viewModel = DockItemViewModels.FirstOrDefault(x => x.Id == id);

        return viewModel is not null;
    }
}
