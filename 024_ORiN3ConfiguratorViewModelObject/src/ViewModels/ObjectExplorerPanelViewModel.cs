/*
 * Drives the object-explorer panel: it keeps a tree of ORiN3 items rooted in a single
 * remote-engine node, rebuilds it when the panel starts with project data or when a
 * ChildrenInsertedMessage arrives, and polls every container's status on a timer to refresh each
 * node's icon flags. Rebuilding always stops the timer, eliminates and clears the old nodes, then
 * creates the root and restarts the timer. Selection comes both from the view and from
 * SelectNodeMessage, and the selected node feeds the context menu and delete commands.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Galvolix.CommonUtilities.Timers;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Extensions;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.ViewModel.RemoteEngineService;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels;

public partial class ObjectExplorerPanelViewModel : DockItemPanelViewModelBase,
    IRecipient<ChildrenInsertedMessage<IORiN3Data>>,
    IRecipient<SelectNodeMessage>
{
    public ObjectExplorerPanelViewModel(
        IMessenger messenger,
        IServiceProvider serviceProvider,
        IORiN3Containers orin3Containers,
        IRemoteEngineDialogService remoteEngineDialogService,
        IProjectsVault projectsVault,
        IDispatcherWrapper dispatcherWrapper)
        : base(messenger)
    {
        _serviceProvider = serviceProvider;
        _orin3Containers = orin3Containers;
        _remoteEngineDialogService = remoteEngineDialogService;
        _projectsVault = projectsVault;
        _dispatcherWrapper = dispatcherWrapper;

        Title = Resources.PanelTitle_ObjectExplorer;

        // Keeps NoObjectExists in step with the tree, so it flips to false when the root node is
        // added and back to true after a clear.
        TreeItems.CollectionChanged += OnTreeItemsCollectionChanged;

        // The timer is only started once the tree exists, by Init or by a ChildrenInsertedMessage.
        _objectPollingTimer = new()
        {
            Interval = 5000
        };
        _objectPollingTimer.Elapsed += OnObjectPollingTimerElapsed;
    }

    /// <summary>
    /// ツリーアイテム
    /// </summary>
    public ObservableCollection<ITreeItemViewModel> TreeItems { get; } = new();

    /// <summary>
    /// 選択されたアイテム
    /// </summary>
    [ObservableProperty]
    private ITreeItemViewModel? _selectedTreeItem;

    /// <summary>
    /// A node selected by message (a newly added child) is selected in the tree too.
    /// </summary>
    partial void OnSelectedTreeItemChanged(ITreeItemViewModel? oldValue, ITreeItemViewModel? newValue)
    {
        if (oldValue is TreeItemViewModelBase oldItem)
        {
            oldItem.IsSelected = false;
        }
        if (newValue is TreeItemViewModelBase newItem)
        {
            newItem.IsSelected = true;
        }
    }

    /// <summary>
    /// ツリーアイテムのコンテキストメニューアイテム
    /// </summary>
    public ObservableCollection<IContextMenuItem> TreeContextMenuItems { get; } = new();

    /// <summary>
    /// ORiN3デ－タがない場合はオブジェクトなし
    /// </summary>
    [ObservableProperty]
    public bool _noObjectExists = true;

    public override void Init(IDockState dockState)
    {
        base.Init(dockState);

        // With no ORiN3 data in the project the tree stays empty, the timer stays stopped and
        // NoObjectExists keeps its initial true.
        if (_projectsVault.GetORiN3Objects().GetORiN3s().Any())
        {
            _dispatcherWrapper.Invoke(() =>
            {
                if (TreeItems.Any())
                {
                    ClearTreeItems();
                }

                CreateTreeItems();
                _objectPollingTimer.Start();
            });
        }
    }

    /// <summary>
    /// 設定ダイアログをオープンする。
    /// </summary>
    [RelayCommand]
    private void ShowSettingDialog()
    {
        // Passing null opens the dialog for new data. Only on a confirmed dialog is the result
        // stored in the project and announced by its Id, which is asserted non-null.
        if (_remoteEngineDialogService.ShowRemoteEngineSettingDialog(null, out var duplicated))
        {
            _projectsVault.GetORiN3Objects().AddORiN3Data(duplicated);
            Messenger.Send(new UserAddedTreeItemMessage(duplicated.Id!));
        }
    }
    
    /// <summary>
    /// コンテキストメニューが開かれた。
    /// </summary>
    [RelayCommand]
    private void ContextMenuOpening()
    {
        // The menu is rebuilt from the selected node on every opening; with nothing selected the
        // previous items are left as they were.
        if (SelectedTreeItem is not null)
        {
            TreeContextMenuItems.Clear();
            TreeContextMenuItems.AddRange(SelectedTreeItem.GetContextMenuItems());
        }
    }

    /// <summary>
    /// アイテムを削除する
    /// </summary>
    [RelayCommand]
    private void DeleteSelectedItem()
    {
        if (SelectedTreeItem is not null)
        {
            // Only nodes deriving from TreeItemViewModelBase can be removed; other
            // ITreeItemViewModel implementations are ignored.
            if (SelectedTreeItem is TreeItemViewModelBase treeItem)
            {
                treeItem.Remove();
            }
        }
    }

    protected override void OnClosedPanel()
    {
        base.OnClosedPanel();

        // ツリーアイテムの解放
        ClearTreeItems();

        TreeItems.CollectionChanged -= OnTreeItemsCollectionChanged;
    }

    private void CreateTreeItems()
    {
        // Resolving a transient gives a fresh root node each rebuild; Init runs before the node is
        // added, so the view never shows an uninitialised root.
        var remoteEngineTreeItem = _serviceProvider.GetRequiredService<RemoteEngineTreeItemViewModel>();
        remoteEngineTreeItem.Init();
        _dispatcherWrapper.Invoke(() =>
        {
            TreeItems.Add(remoteEngineTreeItem);
        });
    }

    public void Receive(SelectNodeMessage message)
    {
        SelectedTreeItem = message.Node;
    }

    public void Receive(ChildrenInsertedMessage<IORiN3Data> message)
    {
        _dispatcherWrapper.Invoke(() =>
        {
            if (TreeItems.Any())
            {
                ClearTreeItems();
            }

            CreateTreeItems();
            _objectPollingTimer.Start();
        });
    }

    private void ClearTreeItems()
    {
        // The timer is stopped first so a poll does not walk nodes that are being eliminated.
        _objectPollingTimer?.Stop();

        foreach (var treeItem in TreeItems)
        {
            treeItem.Eliminate();
        }
        TreeItems.Clear();
    }

    /// <summary>
    /// Closing the panel does not touch the timer's subscription; this must be called separately to
    /// stop polling and detach the handler.
    /// </summary>
    public void DisposeTimer()
    {
        _objectPollingTimer.Stop();
        _objectPollingTimer.Elapsed -= OnObjectPollingTimerElapsed;
    }

    private void OnTreeItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        NoObjectExists = TreeItems.Count == 0;
    }

    /// <summary>
    /// The timer is paused for the whole walk so ticks cannot overlap a slow status query, and
    /// resumed in finally so polling continues even if the walk throws.
    /// </summary>
    private async void OnObjectPollingTimerElapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            _objectPollingTimer.Pause();
            await UpdateStatusIconsAsync(TreeItems, default).ConfigureAwait(true);
        }
        finally
        {
            _objectPollingTimer.Resume();
        }
    }

    private async Task UpdateStatusIconsAsync(IReadOnlyCollection<ITreeItemViewModel> treeItems, CancellationToken cancellationToken)
    {
        // The walk iterates a snapshot, so nodes added or removed while a status call is awaited
        // do not break the enumeration.
        foreach(var treeItem in treeItems.ToArray())
        {
            var status = 0;
            var errorMessage = string.Empty;

            // TreeItemViewModelは対応するIORiN3Containerを対応するプロパティで持っているので・・・
            var switcher = new GetORiN3ContainerBranch(_orin3Containers);
            TreeItemTypeSwitcher.Execute(switcher, treeItem);
            var orin3Container = switcher.ORiN3Container;
            if (orin3Container != null)
            {
                var attached = orin3Container.Attached;
                if (attached)
                {
                    try
                    {
                        // If the query throws, status stays 0 and only the exception text is kept,
                        // so the node is shown as errored.
                        status = await orin3Container.GetStatusAsync(cancellationToken).ConfigureAwait(true);
                    }
                    catch(Exception exception)
                    {
                        errorMessage = exception.Message;
                    }
                }

                if(treeItem is TreeItemViewModelBase treeItemViewModelBase)
                {
                    treeItemViewModelBase.Attached = attached;
                    // Bit 1 set means no error, bit 2 means started, bit 4 means done. For status
                    // 3 the node shows started, no error, not done; for a failed query (0) it
                    // shows an error only; a detached node clears all three flags.
                    treeItemViewModelBase.HasError = attached && (status & 1) == 0;
                    treeItemViewModelBase.Started = attached && (status & 2) != 0;
                    treeItemViewModelBase.Done = attached && (status & 4) != 0;
                    treeItemViewModelBase.ErrorMessage = errorMessage;
                }
            }

            // Recursion is depth-first, so each parent is updated before its children in turn.
            await UpdateStatusIconsAsync(treeItem.Children, cancellationToken).ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Shared by Init, the ChildrenInsertedMessage handler, ClearTreeItems and DisposeTimer; only
    /// the elapsed handler pauses and resumes it.
    /// </summary>
    private readonly Galvolix.CommonUtilities.Timers.Timer _objectPollingTimer;
    private readonly IServiceProvider _serviceProvider;
    private readonly IORiN3Containers _orin3Containers;
    private readonly IRemoteEngineDialogService _remoteEngineDialogService;
    private readonly IProjectsVault _projectsVault;
    private readonly IDispatcherWrapper _dispatcherWrapper;
}
