/*
 * Backs the settings panel for one stream object. Type, Option and Tag are written straight
 * through to the stored stream data with undo history, and open and close commands take their
 * arguments from editable text. While the stream is attached and opened, its byte chunks are read
 * into DataText as hex text. Init must run first, because it loads _data, the undo key and the
 * root-object id that the commands use. Status-changed, attached and detached messages pass
 * through the dispatcher wrapper. They refresh the enabled flags, start a read, or cancel the read
 * tracked in _cts.
 */
using System.Collections.ObjectModel;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using ORiN3.Configurator.ViewResource;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using System.Text;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Design.ORiN3.Provider.V1;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{
    public partial class StreamSettingPanelViewModel : ORiN3SettingPanelViewModel<IORiN3StreamData>,
        IRecipient<ObjectStatusChangedMessage<IORiN3StreamData>>,
        IRecipient<ObjectDetachedMessage<IORiN3StreamData>>,
        IRecipient<ObjectAttachedMessage<IORiN3StreamData>>
    {
        /// <summary>
        /// Upper bound for one whole ReadAsync run, since the read's token source is created with
        /// this delay.
        /// </summary>
        private readonly int _timeoutMilliseconds;

        /// <summary>
        /// Token source of the read in progress, or null when no read runs; Open checks it so it
        /// does not start a second concurrent read.
        /// </summary>
        private CancellationTokenSource? _cts;

        [ObservableProperty, NotNull]
        private string? _type;
        /// <summary>
        /// The generated setter calls this only when the value really changes, so the assignments
        /// in Init record history only when the stored value is non-empty.
        /// </summary>
        partial void OnTypeChanged(string? oldValue, string? newValue)
        {
            _data.Type = newValue!;
            AddHistory(nameof(Type), oldValue, newValue);
        }

        [ObservableProperty, NotNull]
        private string? _option;
        partial void OnOptionChanged(string? oldValue, string? newValue)
        {
            _data.Option = newValue!;
            AddHistory(nameof(Option), oldValue, newValue);
        }

        [ObservableProperty, NotNull]
        private string? _tag;
        partial void OnTagChanged(string? oldValue, string? newValue)
        {
            _data.Tag = newValue!;
            AddHistory(nameof(Tag), oldValue, newValue);
        }

        [ObservableProperty]
        private bool _canCreate;

        [ObservableProperty]
        private bool _canDelete;

        [ObservableProperty, NotNull]
        private string? _openArguments;
        /// <summary>
        /// Editing either argument text recomputes CanOpen and CanClose.
        /// </summary>
        partial void OnOpenArgumentsChanged(string? value)
        {
            RefreshStatus();
        }

        [ObservableProperty, NotNull]
        private string? _closeArguments;
        partial void OnCloseArgumentsChanged(string? value)
        {
            RefreshStatus();
        }

        [ObservableProperty]
        private bool _canOpen;

        [ObservableProperty]
        private bool _canClose;

        [ObservableProperty, NotNull]
        private string? _additionalNotification;

        [ObservableProperty, NotNull]
        private string? _additionalNotificationDetail;

        [ObservableProperty, NotNull]
        private string? _dataText;

        /// <summary>
        /// Set in Init and used by EditOption to find the provider id and version of the owning
        /// root object; it holds no real id before Init.
        /// </summary>
        private IId<IORiN3RootObjectData> _rootObjectId = default!;

        public ObservableCollection<DropDownButtonMenuItem> OpenButtonMenuItems { get; }

        public ObservableCollection<DropDownButtonMenuItem> CloseButtonMenuItems { get; }

        protected override IORiN3Container<Design.ORiN3.Provider.V1.Base.IORiN3Object> ORiN3ObjectContainer => Container;

        /// <summary>
        /// Looked up by ORiN3ObjectId on every access, so each call sees the container currently
        /// registered for this stream.
        /// </summary>
        private IORiN3OpenerContainer<IStream> Container => _orin3Containers.GetORiN3Stream(ORiN3ObjectId);

        private bool OpenButtonEnabled => string.IsNullOrEmpty(OpenArguments) is false;

        private bool CloseButtonEnabled => string.IsNullOrEmpty(CloseArguments) is false;

        public StreamSettingPanelViewModel(IMessenger messenger, IProjectsVault projectsVault, IORiN3ConfiguratorBusyDialogService busyDialogService, IORiN3ConfiguratorMessageBoxService messageBoxService, IORiN3Containers orin3Containers, IObjectConfigurationDialogService objectConfigurationDialogService, IObjectValueSerializer valueSerializer, IObjectValueDeserializer valueDeserializer, IGlobalUndoService<string> undoService, IDispatcherWrapper dispatcherWrapper, IConfiguration configuration, ILogger<PropertyTabViewModel<IORiN3StreamData>> propertyLogger, IAppOptionVault appOption) : base(messenger, projectsVault, busyDialogService, messageBoxService, orin3Containers, objectConfigurationDialogService, valueSerializer, valueDeserializer, undoService, dispatcherWrapper, configuration, propertyLogger, appOption)
        {
            // The stream-specific key wins, then the default key; if neither is set, 300000 ms
            // (five minutes) is used.
            _timeoutMilliseconds = configuration.GetValue<int?>("Application:TimeoutMilliseconds:ReadingORiN3StreamObject") ?? configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? 300000;
            _type = string.Empty;
            _option = string.Empty;
            _tag = string.Empty;
            _canCreate = true;
            _openArguments = string.Empty;
            _closeArguments = string.Empty;
            _additionalNotification = string.Empty;
            _additionalNotificationDetail = string.Empty;
            _dataText = string.Empty;
            OpenButtonMenuItems = new ObservableCollection<DropDownButtonMenuItem>();
            CloseButtonMenuItems = new ObservableCollection<DropDownButtonMenuItem>();
        }

        public override void Init(IDockState dockState)
        {
            base.Init(dockState);

            // Takes the first stream-typed and root-object-typed ids from the dock state; the
            // null-forgiving accesses below throw if either is absent.
            var id = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3StreamData>)).FirstOrDefault();

            var rootObjectId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault();

            var projects = ProjectsVault.GetORiN3Objects();
            Init(projects.CreateStreamId(id!.Id), projects.CreateRootObjectId(rootObjectId!.Id));
        }

        public void Init(IId<IORiN3StreamData> id, IId<IORiN3RootObjectData> rootObjectId)
        {
            // Initialisation runs under the shared init lock.
            using var __ = _initLock.Lock();

            // Undo history for this panel is keyed by the stream id's text.
            UndoServiceKey = id.ToString() ?? string.Empty;

            OpenButtonMenuItems.Add(new DropDownButtonMenuItem { Header = Resources.DisplayName_Detail, Command = EditOpenArgumentsCommand });
            CloseButtonMenuItems.Add(new DropDownButtonMenuItem { Header = Resources.DisplayName_Detail, Command = EditCloseArgumentsCommand });

            _rootObjectId = rootObjectId;
            // Base Init loads _data through the container lookup, so it must come before
            // _data.Type and the other fields are copied below.
            Init(id, (i, o) => o.GetORiN3Stream(id));
            Type = _data.Type;
            Option = _data.Option;
            Tag = _data.Tag;
            RefreshStatus();

            // A panel opened on an already-open stream starts reading at once; the task is not
            // awaited and reports through the notification properties.
            if (Container.Attached && Container.Opened)
            {
                _ = ReadAsync();
            }
        }

        [RelayCommand]
        private void EditOption()
        {
            var obj = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(_rootObjectId);
            // A false result means the dialog was dismissed, leaving Option unchanged.
            if (ShowOptionEditorDialog(obj.ProviderId, obj.Version, Type, Option, out string result) is false)
            {
                return;
            }

            Option = result;
        }

        [RelayCommand]
        private void EditTag()
        {
            // The edited tag goes through the Tag setter, so it is stored and added to undo
            // history.
            Tag = EditTag(Tag);
        }

        [RelayCommand]
        private void EditOpenArguments()
        {
            OpenArguments = EditArgument(OpenArguments);
        }

        [RelayCommand]
        private void EditCloseArguments()
        {
            CloseArguments = EditArgument(CloseArguments);
        }

        /// <summary>
        /// Opens the stream with the open arguments; once it is open, its data is read into DataText.
        /// </summary>
        [RelayCommand]
        private void Open()
        {
            // The opened state is checked after this call returns; a read starts only when the
            // stream reports opened and no read is running.
            ExecuteBehindBusyDialog(token => Container.OpenAsync(OpenArguments, token), Resources.Message_FailedToOpenStream);
            if (Container.Attached && Container.Opened && _cts is null)
            {
                _ = ReadAsync();
            }
        }

        [RelayCommand]
        private void Close()
            => ExecuteBehindBusyDialog(token => Container.CloseAsync(CloseArguments, token), Resources.Message_FailedToCloseStream);

        private async Task ReadAsync()
        {
            // The source cancels itself after _timeoutMilliseconds, so the whole read, not each
            // chunk, is bounded by that timeout.
            var cts = new CancellationTokenSource(_timeoutMilliseconds);
            _cts = cts;

            DataText = string.Empty;
            AdditionalNotification = Resources.Message_OnReadingStream;
            try
            {
                StringBuilder sb = new();
                await foreach (var result in Container.Object.ReadAsync(cts.Token).ConfigureAwait(true))
                {
                    // Each chunk is appended to the text shown so far, as two uppercase hex digits
                    // per byte with no separators: bytes 0x0A, 0xFF add "0AFF".
                    sb.Append(DataText);
                    sb.AppendJoin(string.Empty, result.ToArray().Select(x => x.ToString("X02")));
                    // The text is capped at 102400 characters (1024 * 100); once it reaches the
                    // cap, later chunks are cut off by the truncation.
                    int length = Math.Min(sb.Length, 1024 * 100);
                    DataText = sb.ToString()[..length];
                    sb.Clear();
                }
                // Reached only when the enumeration ends normally.
                AdditionalNotification = Resources.Message_OnReadStream;
            }
            catch (Exception e)
            {
                // When still attached, cancellation (timeout or panel close) is reported as
                // stopped and any other error as failed with its message; after a detach the
                // notifications are just cleared.
                if (Container.Attached)
                {
                    if (cts.IsCancellationRequested)
                    {
                        AdditionalNotification = Resources.Message_StoppedToReadStream;
                        AdditionalNotificationDetail = string.Empty;
                        return;
                    }
                    AdditionalNotification = Resources.Message_FailedToReadStream;
                    AdditionalNotificationDetail = e.Message;
                    return;
                }
                ClearNotification();
            }
            finally
            {
                // The finally block disposes this read's source and clears the field if it still
                // holds that source, so a later ReadAsync keeps its own. The cancel paths elsewhere check for null before
                // cancelling.
                using var __ = cts;
                if (ReferenceEquals(_cts, cts))
                {
                    _cts = null;
                }
            }
        }

        public void Receive(ObjectStatusChangedMessage<IORiN3StreamData> message)
        {
            // RefreshStatus is run through OnReceived, which is given the message id and the
            // dispatcher wrapper.
            this.OnReceived(message.Id, _dispatcherWrapper, RefreshStatus);
        }

        protected override void RefreshStatus()
        {
            CanCreate = Container.CanCreate;
            CanDelete = Container.Attached;
            // The argument clause holds for both empty and non-empty arguments, so CanOpen and
            // CanClose follow only the attached and opened state.
            CanOpen = Container.Attached && Container.Opened is false && (OpenButtonEnabled is false || string.IsNullOrEmpty(OpenArguments) is false);
            CanClose = Container.Attached && Container.Opened && (CloseButtonEnabled is false || string.IsNullOrEmpty(CloseArguments) is false);
            // A detached stream has no data to show, so the previous hex text is dropped.
            if (Container.Attached is false)
            {
                DataText = string.Empty;
            }
        }

        protected override void OnClosedPanel()
        {
            base.OnClosedPanel();
#pragma warning disable S2952 //Thread abort should be avoided//ここでは適切な処理 https://stackoverflow.com/questions/58223525/how-do-we-cancel-uncancellable-system-threading-tasks
            // Cancelling makes the running read end in its catch block; if still attached, it
            // shows the stopped message.
            _cts?.Cancel();
            _cts?.Dispose();
#pragma warning restore S2952 // Thread abort should be avoided
        }

        private void ClearNotification()
        {
            AdditionalNotification = string.Empty;
            AdditionalNotificationDetail = string.Empty;
        }

        public void Receive(ObjectDetachedMessage<IORiN3StreamData> message)
        {
            this.OnReceived(message.Id, _dispatcherWrapper,
                () =>
                {
#pragma warning disable S2952 //Thread abort should be avoided//ここでは適切な処理 https://stackoverflow.com/questions/58223525/how-do-we-cancel-uncancellable-system-threading-tasks
                    // Cancels the running read; because the container is no longer attached, the
                    // read's catch block clears the notifications too.
                    _cts?.Cancel();
                    _cts?.Dispose();
#pragma warning restore S2952 // Thread abort should be avoided
                    ClearNotification();
                });
        }

        public void Receive(ObjectAttachedMessage<IORiN3StreamData> message)
        {
            this.OnReceived(message.Id, _dispatcherWrapper,
                () =>
                {
                    // After a reattach, old notifications are dropped, and reading restarts if the
                    // stream is already opened.
                    ClearNotification();

                    if (Container.Attached && Container.Opened)
                    {
                        _ = ReadAsync();
                    }
                });
        }
    }
}
