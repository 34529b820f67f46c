/*
 * Shows a capped, filterable list of log entries that stream from one attached log receiver. The
 * receiver manager's change events attach or detach a receiver whose channel matches this panel's
 * Uri and Certificate. Attaching reloads the stored logs and subscribes to new ones. New logs are
 * converted and appended on the UI dispatcher, or buffered under a lock while monitoring is paused
 * and flushed when it resumes. Filter messages from the log type column set each item's IsVisible,
 * which the selection, copy and select-all commands then read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Data;
using Galvolix.LogReceiver;
using Galvolix.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.Messages;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using Design.ORiN3.GrpcChannelUtilities;
using Grpc.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;

public abstract partial class LogPanelViewModelBase : Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases.DockItemPanelViewModelBase, IRecipient<ApplyFilterRequestMessage>
{
    protected IGrpcChannelPool GrpcChannelPool { get; }
    protected IProjectsVault ProjectsVault { get; }
    protected ILogReceiverManager LogReceiverManager { get; }

    [ObservableProperty]
    protected IDatetimeColumnViewModel _datetimeColumnViewModel;

    [ObservableProperty]
    protected ILogTypeColumnViewModel _logTypeColumnViewModel;

    [ObservableProperty]
    protected IMessageColumnViewModel _messageColumnViewModel;

    protected ILogReceiver LogReceiver { get; set; }
    protected IDispatcherWrapper Dispatcher { get; }
    protected Uri Uri { get; set; }
    protected X509Certificate2 Certificate { get; set; }
    /// <summary>
    /// Holds logs that arrive while IsMonitoring is false. OnLogReceived adds to it outside the
    /// dispatcher, so every access locks on the list itself, and it is drained in arrival order
    /// when monitoring resumes.
    /// </summary>
    private readonly IList<LogItemViewModel> _unmonitoredLogs = new List<LogItemViewModel>();

    public ObservableCollection<LogItemViewModel> Logs { get; } = new ObservableCollection<LogItemViewModel>();

    [ObservableProperty]
    protected bool _isMonitoring = true;

    [ObservableProperty]
    protected bool _isScrolling = true;

    [ObservableProperty]
    protected ILogItemViewModel _scrolledLog;
    /// <summary>
    /// Upper bound on Logs.Count; the constructor replaces this default with MaxCount from the
    /// saved panel state.
    /// </summary>
    private readonly int _maxLogCount = 10000;
    /// <summary>
    /// Anchor for shift-click range selection; while it is null, a shift-click falls back to single
    /// selection.
    /// </summary>
    private LogItemViewModel _previousClickedLog;
    /// <summary>
    /// Toggled by the Loaded and Unloaded commands; auto-scroll only happens while this is true.
    /// </summary>
    private bool _isLoaded = true;
    private readonly IAppOptionVault _appOption;
    private readonly IClipboardHelper _clipboardHelper;

    public LogPanelViewModelBase(
        IMessenger messenger,
        IGrpcChannelPool grpcChannelPool,
        IAppStateVault appStateVault,
        IProjectsVault projectsVault,
        ILogReceiverManager logReceiverManager,
        IDatetimeColumnViewModel datetimeColumnViewModel,
        ILogTypeColumnViewModel logTypeColumnViewModel,
        IMessageColumnViewModel messageColumnViewModel,
        IDispatcherWrapper dispatcherWrapper,
        IAppOptionVault appOption,
        IClipboardHelper clipboardHelper) : base(messenger)
    {
        _maxLogCount = appStateVault.LogPanelState.MaxCount;
        _appOption = appOption;
        _clipboardHelper = clipboardHelper;

        GrpcChannelPool = grpcChannelPool;
        ProjectsVault = projectsVault;
        LogReceiverManager = logReceiverManager;
        DatetimeColumnViewModel = datetimeColumnViewModel;
        LogTypeColumnViewModel = logTypeColumnViewModel;
        MessageColumnViewModel = messageColumnViewModel;
        Dispatcher = dispatcherWrapper;

        // Subscribed for the panel's lifetime and removed again in OnClosedPanel.
        LogReceiverManager.LogReceiverChanged += OnLogReceiverChanged;
    }

    public void Receive(ApplyFilterRequestMessage message)
    {
        // Only filter changes from this panel's own log type column apply; messages from other
        // senders are ignored.
        if (!ReferenceEquals(message.Sender, LogTypeColumnViewModel))
        {
            return;
        }

        // Clearing the anchor makes the next shift-click start fresh instead of extending a range
        // from a row chosen under the old filter.
        _previousClickedLog = null;

        Dispatcher.Invoke(() => 
        {
            DeselectAllLogs();
            FilterLogs();
        });
    }

    [RelayCommand]
    protected void ClearLogs()
    {
        Logs.Clear();
        // The buffer is cleared under the same lock OnLogReceived uses, so a log arriving while
        // paused is either dropped here or buffered after the clear.
        lock (_unmonitoredLogs)
        {
            _unmonitoredLogs.Clear();
        }
    }

    [RelayCommand]
    private void CopySelectedLogs()
    {
        var selectedLogs = new StringBuilder();

        foreach (var log in Logs)
        {
            // IsVisible is written by the filter predicate, so rows hidden by the filter are not
            // copied even if they are still selected.
            if (log.IsVisible && log.IsSelected)
            {
                selectedLogs.AppendLine(log.ToString());
            }
        }

        _clipboardHelper.SetText(selectedLogs.ToString());
    }

    [RelayCommand]
    private void SelectAllShownLogs()
    {
        foreach (var log in Logs)
        {
            if (log.IsVisible)
            {
                log.IsSelected = true;
            }
        }
    }

    [RelayCommand]
    private void LogClicked(LogClickedEventArgs e)
    {
        // A right-click without modifiers only moves the anchor; a right-click with Shift or Ctrl
        // changes nothing.
        if (e.IsRightClicked)
        {
            if (!e.IsShiftKeyDown && !e.IsCtrlKeyDown)
            {
                _previousClickedLog = e.ClickedLog;
            }

            return;
        }

        // Shift selects a range only once an anchor exists; otherwise the click is handled as a
        // single selection, which also sets the anchor.
        if (e.IsShiftKeyDown && _previousClickedLog is not null)
        {
            SelectLogs(e.ClickedLog, e.IsCtrlKeyDown);
        }
        else
        {
            SelectOneLog(e.ClickedLog, e.IsCtrlKeyDown);
        }
    }

    partial void OnIsMonitoringChanged(bool value)
    {
        // Only the switch back to monitoring does work here; pausing just makes OnLogReceived
        // start buffering.
        if (value)
        {
            Dispatcher.Invoke(() =>
            {
                List<LogItemViewModel> bufferedLogs;
                // The buffer is copied and cleared inside the lock, then added outside it, so the
                // lock is not held while Logs changes.
                lock (_unmonitoredLogs)
                {
                    bufferedLogs = new List<LogItemViewModel>(_unmonitoredLogs);
                    _unmonitoredLogs.Clear();
                }

                foreach (var log in bufferedLogs)
                {
                    AddLog(log);
                }
            });
        }
    }

    [RelayCommand]
    private void Loaded()
    {
        _isLoaded = true;
    }

    [RelayCommand]
    private void Unloaded()
    {
        _isLoaded = false;
    }

    protected void OnLogReceiverChanged(object sender, LogReceiverChangedEventArgs e)
    {
        // Events are handled only when raised by the manager this panel subscribed to.
        if (!ReferenceEquals(sender, LogReceiverManager))
        {
            return;
        }

        switch (e.LogReceiverChangedType)
        {
            case LogReceiverChangedType.Created:
                OnLogReceiverCreated(e.LogReceiver, e.Channel);
                break;
            case LogReceiverChangedType.Removed:
                OnLogReceiverRemoved(e.LogReceiver);
                break;
            case LogReceiverChangedType.Attached:
                OnLogReceiverAttached(e.LogReceiver, e.Channel);
                break;
            case LogReceiverChangedType.Detached:
                OnLogReceiverDetached(e.LogReceiver);
                break;
        }
    }

    protected virtual void OnLogReceiverCreated(ILogReceiver logReceiver, ChannelBase channel)
    {
        // Without a Uri the panel has no target, so it takes no new receiver.
        if (Uri == null)
        {
            return;
        }

        // Local Panel.
        if (ReferenceEquals(channel, GrpcChannelPool.Get(Uri, Certificate)))
        {
            // The receiver is taken only when its channel is the same pooled instance that
            // GrpcChannelPool returns for this panel's Uri and Certificate.
            AttachLogReceiver(logReceiver);
        }
    }

    protected virtual void OnLogReceiverRemoved(ILogReceiver logReceiver)
    {
        // Only the receiver currently attached is let go; removals of other receivers are ignored.
        if (ReferenceEquals(logReceiver, LogReceiver))
        {
            DetachLogReceiver();
        }
    }

    protected virtual void OnLogReceiverAttached(ILogReceiver logReceiver, ChannelBase channel)
    {
        if (Uri == null)
        {
            return;
        }

        // Local Panel.
        if (ReferenceEquals(channel, GrpcChannelPool.Get(Uri, Certificate)))
        {
            AttachLogReceiver(logReceiver);
        }
    }

    protected virtual void OnLogReceiverDetached(ILogReceiver logReceiver)
    {
        if (ReferenceEquals(logReceiver, LogReceiver))
        {
            DetachLogReceiver();
        }
    }

    protected void AttachLogReceiver()
    {
        if (Uri == null)
        {
            return;
        }

        // An already attached receiver is kept, and a second attach does nothing.
        if (LogReceiver == null)
        {
            LogReceiver = LogReceiverManager.GetLogReceiver(
                Uri,
                Certificate);
            LogReceiver.LogReceived += OnLogReceived;

            // UpdateLogs runs on the dispatcher because it replaces the contents of Logs, which
            // the view is bound to.
            Dispatcher.Invoke(UpdateLogs);
        }
    }

    protected void AttachLogReceiver(
        ILogReceiver logReceiver)
    {
        if (LogReceiver == null)
        {
            LogReceiver = logReceiver;
            LogReceiver.LogReceived += OnLogReceived;

            Dispatcher.Invoke(UpdateLogs);
        }
    }

    protected void DetachLogReceiver()
    {
        // Logs already shown stay in the list; only the subscription is dropped, so later events
        // from that receiver stop arriving.
        if (LogReceiver != null)
        {
            LogReceiver.LogReceived -= OnLogReceived;
            LogReceiver = null;
        }
    }

    private void OnLogReceived(object sender, LogReceivedEventArgs e)
    {
        // Events from any receiver other than the attached one are dropped.
        if (!ReferenceEquals(sender, LogReceiver))
        {
            return;
        }

        if (IsMonitoring)
        {
            Dispatcher.Invoke(() => 
            { 
                var logViewModel = e.Log.ToViewModel(_appOption.CurrentDateTimeKind);
                AddLog(logViewModel);

                // Auto-scroll follows the newest log only when scrolling is enabled and the view
                // is loaded.
                if (IsScrolling && _isLoaded)
                {
                    ScrolledLog = logViewModel;
                }
            });
        }
        else
        {
            var bufferedLog = e.Log.ToViewModel(_appOption.CurrentDateTimeKind);
            bool isBuffered;
            lock (_unmonitoredLogs)
            {
                // IsMonitoring is checked again inside the lock. If monitoring resumed after the
                // first check, OnIsMonitoringChanged may already have drained the buffer, so the
                // log is added directly instead of being left in the buffer.
                isBuffered = !IsMonitoring;
                if (isBuffered)
                {
                    _unmonitoredLogs.Add(bufferedLog);
                }
            }

            if (!isBuffered)
            {
                Dispatcher.Invoke(() => AddLog(bufferedLog));
            }
        }
    }

    private void UpdateLogs()
    {
        // A reload starts from an empty list and an empty buffer, takes at most _maxLogCount
        // stored logs and then reapplies the filter.
        ClearLogs();
        if (LogReceiver != null)
        {
            foreach (ILogData logData in LogReceiver.GetStoredLogs(_maxLogCount))
            {
                var logViewModel = logData.ToViewModel(_appOption.CurrentDateTimeKind);
                AddLog(logViewModel);
            }
            FilterLogs();
        }
    }

    private void AddLog(LogItemViewModel log)
    {
        // Trimming removes the oldest row first to hold the cap: with a cap of 10000 and 10000
        // rows, row 0 is removed before the new row is appended.
        if (Logs.Count == _maxLogCount)
        {
            Logs.RemoveAt(0);
        }

        Logs.Add(log);
    }

    private void DeselectAllLogs()
    {
        foreach(LogItemViewModel log in Logs)
        {
            log.IsSelected = false;
        }
    }

    private void FilterLogs()
    {
        // Assigning Filter makes the default view re-evaluate every item. The predicate also
        // writes IsVisible as a side effect, which the selection and copy commands read. Items
        // that are not LogItemViewModel are hidden.
        CollectionViewSource.GetDefaultView(Logs).Filter = item =>
        {
            if (item is not LogItemViewModel log)
            {
                return false;
            }

            log.IsVisible = LogTypeColumnViewModel.PassFilter(log);

            return log.IsVisible;
        };
    }

    private void SelectLogs(LogItemViewModel clickedLog, bool isCtrlKeyDown)
    {
        // An anchor that is no longer in Logs, for example one trimmed or cleared away, falls back
        // to row 0.
        int previousLogIndex = Logs.IndexOf(_previousClickedLog);
     
        if (previousLogIndex == -1)
        {
            previousLogIndex = 0;
        }

        int clickedLogIndex = Logs.IndexOf(clickedLog);

        // For example, an anchor at index 5 and a click at index 2 give startIndex 2 and endIndex
        // 5, so the visible rows 2 to 5 are selected.
        int startIndex = previousLogIndex <= clickedLogIndex ? previousLogIndex : clickedLogIndex;
        int endIndex = previousLogIndex > clickedLogIndex ? previousLogIndex : clickedLogIndex;
        
        foreach (LogItemViewModel log in Logs)
        {
            if (startIndex <= Logs.IndexOf(log) && Logs.IndexOf(log) <= endIndex && log.IsVisible)
            {
                log.IsSelected = true;
            }
            else if (!isCtrlKeyDown)
            {
                // Without Ctrl, rows outside the range and hidden rows inside it are deselected;
                // with Ctrl, they keep their selection.
                log.IsSelected = false;
            }
        }
    }

    private void SelectOneLog(LogItemViewModel clickedLog, bool isCtrlKeyDown)
    {
        // Every plain or Ctrl click moves the anchor to the clicked row.
        _previousClickedLog = clickedLog;

        // With Ctrl the other rows keep their selection; the clicked row's own selection is not
        // changed by this method.
        if (isCtrlKeyDown)
        {
            return;
        }

        foreach (LogItemViewModel log in Logs)
        {
            if (!ReferenceEquals(log, clickedLog))
            {
                log.IsSelected = false;
            }
        }
    }

    protected override void OnClosedPanel()
    {
        // Both subscriptions are removed before the base close runs, so no handler runs on the
        // closed panel.
        LogReceiverManager.LogReceiverChanged -= OnLogReceiverChanged;

        DetachLogReceiver();

        base.OnClosedPanel();
    }
}
