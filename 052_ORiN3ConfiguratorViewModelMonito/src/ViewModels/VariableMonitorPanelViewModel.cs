/*
 * Backs a docked monitor panel that lists variables, reads their values on a timer and writes
 * values back. Init binds the panel to a monitoring group taken from the dock state and loads its
 * targets as rows. Rows can be added by dropping a variable tree item, by typing a name into the
 * trailing placeholder row, or from completion candidates that FindWord builds from the word
 * database. A DispatcherTimer drives UpdateCoreAsync, which sets each row's value and status. Init
 * must run before any row is added, because adding and removing rows goes through the monitoring
 * group it sets.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Behavior;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.Monitor.Behaviors;
using ORiN3.Configurator.ViewModel.Monitor.Messages;
using ORiN3.Configurator.ViewModel.Monitor.ViewModels;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ORiN3.Configurator.ViewModel.Monitor.ViewModels;

/// <summary>
/// 変数モニタ画面のViewModelです。
/// </summary>
public partial class VariableMonitorPanelViewModel : DockItemPanelViewModelBase, IDropTarget
{
    /// <summary>
    /// Cap on how many entries of Items are copied into Rows; Drop also compares Items.Count
    /// against it.
    /// </summary>
    private static readonly int _maxMonitoringTargetListSize = 100;

    /// <summary>
    /// Placeholder row that stays last in Items; committing a name in it creates a real row and
    /// then clears it.
    /// </summary>
    private readonly NewMonitoringItemRowViewModel _newRowItem;
    private readonly IWordDBService _wordDBService;
    private readonly IORiN3Containers _orin3Containers;
    private readonly ILogger<VariableMonitorPanelViewModel> _logger;
    private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private readonly IProjectsVault _projectsVault;
    private readonly IMessenger _messenger;
    private readonly IAppOptionVault _appOption;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanCopy))]
    private IMonitoringItemViewModel? _selectedItem;
    private readonly DispatcherTimer _timer;
    /// <summary>
    /// Stays null until Init runs, and AddNewItem and RemoveRow dereference it with the
    /// null-forgiving operator.
    /// </summary>
    private IMonitoringGroup? _monitoringGroup;

    /// <summary>
    /// Recomputed whenever SelectedItem changes, through the NotifyPropertyChangedFor attribute on
    /// that field.
    /// </summary>
    public bool CanCopy { get => SelectedItem != null; }

    [ObservableProperty]
    private string _searchText = string.Empty;

    /// <summary>
    /// 監視アイテム表示用リスト
    /// </summary>
    public ObservableCollection<IMonitoringItemViewModel> Items { get; } = new();

    /// <summary>
    /// 現在のモニタ値更新タイミング
    /// </summary>
    [ObservableProperty]
    private AppDateTimeKind _dateTimeKind;

    /// <summary>
    /// 監視アイテム表示用配列変更通知
    /// </summary>
    [ObservableProperty]
    private IMonitoringItemViewModel?[] _rows = Array.Empty<IMonitoringItemViewModel>();

    /// <summary>
    /// モニタウィンドウの連番
    /// </summary>
    public int Index { get; set; } = 1;

    public VariableMonitorPanelViewModel(IMessenger messenger,
                                         IProjectsVault projectsVault,
                                         IWordDBService wordDBService,
                                         IORiN3Containers orin3Containers,
                                         ILogger<VariableMonitorPanelViewModel> logger,
                                         IORiN3ConfiguratorMessageBoxService messageBoxService,
                                         IAppOptionVault appOption)
        : base(messenger)
    {
        _newRowItem = new NewMonitoringItemRowViewModel(NewItemNameCommitted);

        // The handler is attached before the placeholder is added, so Rows already holds the
        // placeholder once construction ends.
        Items.CollectionChanged += (o, e) =>
        {
            // Rows is a fresh array of at most the first 100 items, e.g. 150 items give a
            // 100-element array and 3 items give all 3.
            Rows = Items.ToArray()[..Math.Min(Items.Count, _maxMonitoringTargetListSize)];
        };
        Items.Add(_newRowItem);

        _wordDBService = wordDBService;
        _orin3Containers = orin3Containers;
        _logger = logger;
        _messageBoxService = messageBoxService;
        _projectsVault = projectsVault;
        _messenger = messenger;
        _appOption = appOption;
        // The interval comes from SamplingInterval's field initializer, 1000 ms, because
        // SamplingIntervalFocusOut has not run yet.
        _timer = new DispatcherTimer
        {
            Interval = new TimeSpan(0, 0, 0, 0, SamplingInterval),
        };
        _timer.Tick += TimerTick;
        DisplayedSamplingInterval = SamplingInterval.ToString();

        SamplingIntervalFocusOutFunc = SamplingIntervalFocusOut;
        _dateTimeKind = _appOption.CurrentDateTimeKind;
    }

    /// <summary>
    /// Stopping before the await keeps ticks from overlapping while values are read.
    /// </summary>
    private async void TimerTick(object? sender, EventArgs e)
    {
        _timer.Stop();
        try
        {
            if (!IsSamplingEnabled)
            {
                return;
            }

            await UpdateCoreAsync().ConfigureAwait(true);
        }
        finally
        {
            // Restarting in finally keeps the timer ticking after a paused return or an exception,
            // so pressing Start resumes updates without touching the timer.
            _timer.Start();
        }
    }

    public override void Init(IDockState dockState)
    {
        base.Init(dockState);

        var monitoringData = _projectsVault.GetMonitoringDataVault();
        // The dock state must carry exactly one IMonitoringGroupId entry, or Single throws.
        var monitoringGroupId = monitoringData.CreateMonitoringGroupId(dockState.DataIds.Single(it => it.Type == typeof(IMonitoringGroupId)).Id);
        _monitoringGroup = monitoringData.MonitoringGroups.SingleOrDefault(group => group.Id.Equals(monitoringGroupId));
        if (_monitoringGroup == null)
        {
            // Picks the lowest group index from 1 to 4 not yet in use, e.g. with groups 1 and 3
            // present the free set is {2, 4} and 2 is chosen. When all four are taken the index
            // becomes 0.
            var existIndex = Enumerable.Range(1, 4).Except(monitoringData.MonitoringGroups.Select(grp => grp.Index));
            var index = existIndex.Any() ? existIndex.Min() : 0;
            _monitoringGroup = monitoringData.CreateMonitoringGroup(monitoringGroupId, index);
            // A group created with index 0 is kept by this panel but never added to the monitoring
            // data.
            if (index > 0)
            {
                monitoringData.AddMonitoringGroup(_monitoringGroup);
            }
        }
        foreach (var target in _monitoringGroup.MonitoringTargets)
        {
            AddItem(target);
        }

        Title = $"{Properties.Resources.Monitor} {_monitoringGroup.Index}";

        _timer.Start();
    }

    public void DragOver(IDropInfo dropInfo)
    {
        // Only variable tree items get the Copy effect; any other drag leaves the effect
        // unchanged.
        if (dropInfo.Data is IDraggableTreeItemViewModel<IORiN3VariableData>)
        {
            dropInfo.Effects = DragDropEffects.Copy;
        }
    }

    public async void Drop(IDropInfo dropInfo)
    {
        var dropData = dropInfo.Data;
        if (dropData is IDraggableTreeItemViewModel<IORiN3VariableData> variable)
        {
            // Items.Count includes the placeholder row.
            if (Items.Count > _maxMonitoringTargetListSize)
            {
                _messageBoxService.ShowWarning(Properties.Resources.Message_AddItemLimitError);
                return;
            }

            // The token source cancels itself after 10 seconds; the filter on the first catch
            // tells this timeout apart from other failures, which fall to the general catch.
            using var cts = new CancellationTokenSource(10000);  // タイムアウト10秒
            try
            {
                var results = await _wordDBService.FindFullNameRecordByIdAsync(variable.Id.ToString(),
                [
                    NodeAttributeType.Variable,
                ], cts.Token).ConfigureAwait(true);
                // A lookup that returns zero or several full names adds nothing and logs nothing.
                if (results.Length == 1)
                {
                    var result = results.Single();
                    AddNewItem(result.FullName);
                }
            }
            catch (OperationCanceledException) when (cts.IsCancellationRequested)
            {
                _logger.LogError(string.Format(Properties.Resources.LogMessage_TimedoutToAdd, $"{nameof(VariableMonitorPanelViewModel)}.{nameof(Drop)}", variable.Id));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, string.Format(Properties.Resources.LogMessage_FailedToAdd, variable.Id));
            }
        }
    }

    /// <summary>
    /// The target is added to the monitoring group before its row is created.
    /// </summary>
    private void AddNewItem(string name)
    {
        IMonitoringTarget monitoringTarget = _monitoringGroup!.CreateMonitoringTarget(name);
        _monitoringGroup.AddMonitoringTarget(monitoringTarget);
        AddItem(monitoringTarget);
    }

    private void AddItem(IMonitoringTarget monitoringTarget)
    {
        MonitoringItemViewModel item = new(_messenger, _projectsVault, _wordDBService, monitoringTarget);
        // Inserting before the last index keeps the placeholder at the end of Items.
        Items.Insert(Items.Count - 1, item);
        if (SelectedItem == null)
        {
            // Deferred through the dispatcher so the selection is set after Rows has been rebuilt;
            // while Items fits within the cap, Rows.Last() is the placeholder row.
            Dispatcher.CurrentDispatcher.BeginInvoke(() =>
            {
                SelectedItem = Rows.Last();
            });
        }
    }

    private void NewItemNameCommitted()
    {
        // Blank or whitespace-only names leave the placeholder unchanged; other names are trimmed
        // before the target is created.
        if (!string.IsNullOrWhiteSpace(_newRowItem.Name))
        {
            AddNewItem(_newRowItem.Name.Trim());

            _newRowItem.Init();
        }
    }

    [RelayCommand]
    private void KeyDown(KeyEventArgs keyEventArgs)
    {
        // Rows in edit mode are skipped so Delete can edit their text.
        if (keyEventArgs.Key == Key.Delete && SelectedItem != null && !SelectedItem.IsEditing)
        {
            if (SelectedItem is not NewMonitoringItemRowViewModel)
            {
                // The placeholder is always last and cannot be removed here, so after removal the
                // saved index points at the following row and is always in range.
                var index = Items.IndexOf(SelectedItem);
                SelectedItem.Close();
                Items.Remove(SelectedItem);
                SelectedItem = Items.ElementAt(index);
            }

            // The key is marked handled even when the placeholder is selected, so the grid does
            // not act on it.
            keyEventArgs.Handled = true;
        }
    }

    [RelayCommand]
    private void Start()
    {
        IsSamplingEnabled = true;
    }

    [RelayCommand]
    private void Stop()
    {
        IsSamplingEnabled = false;
    }

    public RemoveRowDelegate RemoveRowFunc { get => RemoveRow; }

    /// <summary>
    /// Selects the element at the caller-given index after removal, then asks the word database for
    /// the removed name and sends MonitoringItemRemovedMessage only when exactly one id matches.
    /// </summary>
    private async void RemoveRow(int index)
    {
        if (SelectedItem != null && SelectedItem is not NewMonitoringItemRowViewModel)
        {
            var fullName = SelectedItem.Name;  // 非同期メソッド内で参照するため保存しておく。
            _monitoringGroup!.RemoveMonitoringTarget(SelectedItem.Id);
            SelectedItem.Close();
            Items.Remove(SelectedItem);
            SelectedItem = Items.ElementAt(index);

            var idAndAttributes = await _wordDBService.FindIdAndAttributeByNameAsync(fullName).ConfigureAwait(true);
            if (idAndAttributes.Length != 1)
            {
                return;
            }

            var idAndAttribute = idAndAttributes.Single();
            // Expects exactly one workspace; Single throws on zero or several.
            var currentWorkspace = _projectsVault.GetWorkspaces().Single();
            var factory = _projectsVault.GetORiN3Objects(currentWorkspace.Id);
            var variableId = factory.CreateVariableId(Guid.Parse(idAndAttribute.Id));
            Messenger.Send(new MonitoringItemRemovedMessage(variableId));
        }
    }

    public FindWordDelegate FindWordFunc { get => FindWord; }

    /// <summary>
    /// Builds completion candidates as a set so duplicates collapse, and returns them as objects
    /// whose ToString is the name.
    /// </summary>
    private async Task<object[]> FindWord(string word, string hint)
    {
        HashSet<FindWordResult> results = new();
        var wordDBService = _wordDBService;

        // word と一致する変数名を探す。
        var idAndAttributeResult = await wordDBService.FindIdAndAttributeByNameAsync(word).ConfigureAwait(true);
        // On an exact name match, the matched record and its child variable records become
        // candidates.
        if (idAndAttributeResult.Length == 1)
        {
            var idAndAttribute = idAndAttributeResult.Single();
            var selfFile = await wordDBService.FindRecordByIdAsync(idAndAttribute.Id, [idAndAttribute.Attribute]).ConfigureAwait(true);
            var variables = await wordDBService.FindRecordByParentIdAsync(idAndAttribute.Id, [NodeAttributeType.Variable]).ConfigureAwait(true);
            results.UnionWith(
#pragma warning disable CS8603 // Null 参照戻り値である可能性があります。
                selfFile.Concat(variables)
                    .Select(result => new FindWordResult(result.Name, result.Comment))
#pragma warning restore CS8603 // Null 参照戻り値である可能性があります。
                );
        }

        // 次回以降、word の補完候補として表示するリストを作成する。
        // hint が記入されていれば絞込みする。
        if (!string.IsNullOrWhiteSpace(hint))
        {
            var monitoringTargetNamesResult = await wordDBService.FindFullNameRecordByNameAsync(hint.Trim(),
            [
                NodeAttributeType.Variable,
            ]).ConfigureAwait(true);
            // Candidates from the hint use full names, unlike the short names added for an exact
            // match.
            results.UnionWith(monitoringTargetNamesResult
                .Select(result => new FindWordResult(result.FullName, result.Comment)));
        }

        // 既存のアイテムを候補から除く
        results.ExceptWith(Items.Select(x => new FindWordResult(x.Name, x.Comment)));

        return results.ToArray();
    }

    [RelayCommand]
    private async Task GetValueAsync()
    {
        await UpdateCoreAsync().ConfigureAwait(true);
    }

    private async Task UpdateCoreAsync(CancellationToken cancellationToken = default)
    {
        // The snapshot lets the loop keep going if rows are added or removed during an await.
        foreach (var item in Items.ToArray())  // ConcurrentModificationException防止
        {
            var variableId = item.VariableId;
            // A missing id, or one whose text equals the empty Guid's text, marks the row
            // UnknownItem without any read.
            if (variableId == null || variableId.ToString() == Guid.Empty.ToString())
            {
                item.Status = MonitoringStatus.UnknownItem;

                continue;
            }

            try
            {
                var variable = _orin3Containers.GetORiN3Variable(variableId);
                // A variable that is not attached is reported as NotWork instead of being read.
                if (!variable.Attached)
                {
                    item.Status = MonitoringStatus.NotWork;
                    continue;
                }

                var value = await variable.GetValueAsync(cancellationToken).ConfigureAwait(false);

                item.Value = value;

                item.Status = MonitoringStatus.Ok;
                item.Updated = true;

                // The timestamp follows the app option at read time, so switching between UTC and
                // local time applies from the next update on.
                item.UpdateTime = _appOption.CurrentDateTimeKind == AppDateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now;
            }
            catch
            {
                item.Status = MonitoringStatus.Error;
                continue;
            }
        }
    }

    public SetValueDelegate SetValueFunc { get => SetValue; }

    /// <summary>
    /// Row indexes into Items; the placeholder row and rows without a variable id are ignored, and
    /// write failures are logged, not thrown.
    /// </summary>
    private async void SetValue(int row, int col, string value)
    {
        if (Items[row] is NewMonitoringItemRowViewModel)
        {
            return;
        }
        var item = Items[row];
        if (item.VariableId == null)
        {
            return;
        }
        try
        {
            await _orin3Containers.GetORiN3Variable(item.VariableId).SetValueAsync(value).ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, string.Format(Properties.Resources.LogMessage_FailedToSetValue, item.VariableId));
        }
    }

    public Func<string, string> SamplingIntervalFocusOutFunc { get; }

    private string SamplingIntervalFocusOut(string intervalStr)
    {
        // Only integers from 200 to 99999 are accepted; other input keeps the previous interval,
        // e.g. "50" leaves 1000.
        if (int.TryParse(intervalStr, out var interval) && 200 <= interval && interval <= 99999)
        {
            SamplingInterval = interval;
        }

        // The timer is restarted even when the input was rejected, which also starts it again if
        // it had been stopped.
        _timer.Stop();
        _timer.Interval = new TimeSpan(0, 0, 0, 0, SamplingInterval);
        _timer.Start();
        // Returns the interval actually in use, so the textbox shows "1000" after an invalid
        // entry.
        return SamplingInterval.ToString();
    }

    /// <summary>
    /// 表示更新のサンプリング間隔 (ms)
    /// </summary>
    [ObservableProperty]
    private int _samplingInterval = 1000;

    /// <summary>
    /// 入力したサンプリング間隔 (ms)
    /// </summary>
    [ObservableProperty]
    private string _displayedSamplingInterval = string.Empty;

    /// <summary>
    /// 値更新の開始・停止
    /// </summary>
    [ObservableProperty]
    private bool _isSamplingEnabled = true;

    /// <summary>
    /// Equality is record equality on Name and Comment; ToString returns only Name.
    /// </summary>
    private record FindWordResult(string Name, string Comment)
    {
        public override string ToString() => Name;

        /// <summary>
        /// Hashing joins both fields with a tab, so equal records land in the same bucket of the
        /// HashSet.
        /// </summary>
        public override int GetHashCode() => (Name + "\t" + Comment).GetHashCode();
    }
}
