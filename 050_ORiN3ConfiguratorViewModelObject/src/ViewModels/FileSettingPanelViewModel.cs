/*
 * Backs a settings panel for one ORiN3 file object, letting the user edit its type, option and
 * tag, open and close it with argument strings, and page through its bytes. Init must run first:
 * it links the panel to the file and root-object ids and loads the stored values. Edits to Type,
 * Option and Tag are written back to the file data and recorded for undo. Opening seeks to the end
 * to learn the length, and each Read fetches up to 100 KB from StartPosition. RefreshStatus
 * rederives the button states from the container whenever the status or arguments change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Prism.Services.Dialogs;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using NuGet.Versioning;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using ORiN3.Configurator.ViewResource;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

public partial class FileSettingPanelViewModel
    : ORiN3SettingPanelViewModel<IORiN3FileData>, IRecipient<ObjectStatusChangedMessage<IORiN3FileData>>
{
    [ObservableProperty]
    private string _type = string.Empty;

    [ObservableProperty]
    private string _option = string.Empty;

    [ObservableProperty]
    private string _tag = string.Empty;

    [ObservableProperty]
    private bool _canCreate = true;

    [ObservableProperty]
    private bool _canDelete;

    [ObservableProperty]
    private string _openArguments = string.Empty;

    [ObservableProperty]
    private string _closeArguments = string.Empty;

    [ObservableProperty]
    private bool _canOpen;

    [ObservableProperty]
    private bool _canClose;

    [ObservableProperty]
    private long _length;

    /// <summary>
    /// Read's CanExecute parses this text, so the command must be re-queried whenever it changes.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ReadCommand))]
    private string _startPosition = string.Empty;

    [ObservableProperty]
    private string _readRange = string.Empty;

    /// <summary>
    /// Holds the last read chunk for display; replacing it disposes the previous stream through
    /// OnDataStreamChanged.
    /// </summary>
    [ObservableProperty]
    private Stream _dataStream;

    [ObservableProperty]
    private bool _isVisibleOptions;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ReadCommand))]
    private bool _canRead;

    /// <summary>
    /// Largest chunk one Read fetches, in bytes; files longer than this also make the read options
    /// visible.
    /// </summary>
    private const int DefaultBufferSize = 102400;

    /// <summary>
    /// Inclusive byte range of the last read, so _readEndPos + 1 is the position the file is left
    /// at. OpenAsync sets the end to -1 so that no range is shown and a read from 0 counts as
    /// continuing.
    /// </summary>
    private long _readStartPos = 0;

    private long _readEndPos = 0;

    private Memory<byte> _buffer;

    private IId<IORiN3RootObjectData> _rootObjectId;

    public ObservableCollection<DropDownButtonMenuItem> OpenButtonMenuItems { get; } = [];

    public ObservableCollection<DropDownButtonMenuItem> CloseButtonMenuItems { get; } = [];

    public FileSettingPanelViewModel(
        IMessenger messenger,
        IProjectsVault projectsVault,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IORiN3Containers orin3Containers,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IObjectValueSerializer valueSerializer,
        IObjectValueDeserializer valueDeserializer,
        IGlobalUndoService<string> undoService,
        IDispatcherWrapper dispatcherWrapper,
        IConfiguration configuration,
        ILogger<PropertyTabViewModel<IORiN3FileData>> propertyLogger,
        IAppOptionVault appOption) :
        base(
            messenger,
            projectsVault,
            busyDialogService,
            messageBoxService,
            orin3Containers,
            objectConfigurationDialogService,
            valueSerializer,
            valueDeserializer,
            undoService,
            dispatcherWrapper,
            configuration,
            propertyLogger,
            appOption)
    {

    }

    /// <summary>
    /// Looked up on each access from the current object id, so it always reflects the container's
    /// present state.
    /// </summary>
    private IORiN3OpenerContainer<IFile> Container => _orin3Containers.GetORiN3File(ORiN3ObjectId);

    protected override IORiN3Container<IORiN3Object> ORiN3ObjectContainer => Container;

    /// <summary>
    /// Requires a parsable start position inside the file, so an empty file (Length 0) can never be
    /// read.
    /// </summary>
    private bool CanReadCommand =>
        CanRead &&
        long.TryParse(StartPosition, out var startPos) &&
        0 <= startPos && startPos < Length;

    private bool OpenButtonEnabled => !string.IsNullOrEmpty(OpenArguments);

    private bool CloseButtonEnabled => !string.IsNullOrEmpty(CloseArguments);

    public void Receive(ObjectStatusChangedMessage<IORiN3FileData> message)
    {
        this.OnReceived(message.Id, _dispatcherWrapper, RefreshStatus);
    }

    public override void Init(IDockState dockState)
    {
        base.Init(dockState);

        // The dock state is expected to carry one file id and one root-object id; the first of
        // each type is used.
        var id = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3FileData>)).FirstOrDefault();
        var rootObjectId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault();
        var vault = ProjectsVault.GetORiN3Objects();
        Init(vault.CreateFileId(id.Id), vault.CreateRootObjectId(rootObjectId.Id));
    }

    public void Init(IId<IORiN3FileData> id, IId<IORiN3RootObjectData> rootObjectId)
    {
        // Init is serialized through the init lock; the root-object id is kept for EditOption to
        // find the provider id and version.
        using (_initLock.Lock())
        {
            UndoServiceKey = id.ToString() ?? string.Empty;

            OpenButtonMenuItems.Add(new DropDownButtonMenuItem { Header = Resources.DisplayName_Detail, Command = EditOpenArgumentsCommand });
            CloseButtonMenuItems.Add(new DropDownButtonMenuItem { Header = Resources.DisplayName_Detail, Command = EditCloseArgumentsCommand });

            _rootObjectId = rootObjectId;

            base.Init(id, (i, o) => o.GetORiN3File(id));

            // These assignments go through the generated setters, so any value that differs from
            // the current one runs the On...Changed handlers.
            Type = _data.Type;
            Option = _data.Option;
            Tag = _data.Tag;

            RefreshStatus();
        }
    }

    protected override void OnClosedPanel()
    {
        base.OnClosedPanel();

        DataStream?.Dispose();
    }

    [RelayCommand]
    private void EditOption()
    {
        // The option editor needs the provider id and version of the owning root object, not of
        // the file.
        var root = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(_rootObjectId);

        if (!ShowOptionEditorDialog(root.ProviderId, root.Version, Type, Option, out var newValue))
        {
            return;
        }

        Option = newValue;
    }

    [RelayCommand]
    private void EditTag()
    {
        Tag = EditTag(Tag);
    }

    [RelayCommand]
    private void EditOpenArguments()
    {
        OpenArguments = EditArgument(OpenArguments);
    }

    [RelayCommand]
    private async Task OpenAsync()
    {
        await OpenCoreAsync(async t => await Container.OpenAsync(OpenArguments, t).ConfigureAwait(false)).ConfigureAwait(false);

        // Seeking 0 from End returns the file length and leaves the position at the end. A first
        // read from 0 finds the position at the end and wraps to the beginning.
        var length = await Container.Object.SeekAsync(0, ORiN3FileSeekOrigin.End, CancellationToken.None).ConfigureAwait(false);
        // The results are applied on the dispatcher because the awaits above use
        // ConfigureAwait(false). Setting _readEndPos to -1 makes ShowReadResult show no range and
        // propose start position 0.
        _dispatcherWrapper.Invoke(() =>
        {
            Length = length;
            IsVisibleOptions = DefaultBufferSize < length;
            _readStartPos = 0;
            _readEndPos = -1;
            ShowReadResult();
        });
    }

    /// <summary>
    /// Opens the file behind the busy dialog; a failure is shown with its exception and leaves the file closed.
    /// </summary>
    private Task OpenCoreAsync(Func<CancellationToken, Task> openAction)
    {
        ExecuteBehindBusyDialog(openAction, Resources.Message_FailedToOpenFile);
        return Task.CompletedTask;
    }

    [RelayCommand]
    private void EditCloseArguments()
    {
        CloseArguments = EditArgument(CloseArguments);
    }

    [RelayCommand]
    private void Close()
        => ExecuteBehindBusyDialog(t => Container.CloseAsync(CloseArguments, t), Resources.Message_FailedToCloseFile);

    [RelayCommand(CanExecute = nameof(CanReadCommand))]
    private void Read()
    {
        // ShowReadResult runs once Show returns and shows whatever ReadCoreAsync left in _buffer
        // and the read positions.
        _busyDialogService.Show(ReadCoreAsync, true, null);
        ShowReadResult();
    }

    private void ShowReadResult()
    {
        // Before any read, _buffer is the default empty Memory, so this yields an empty stream.
        DataStream = new MemoryStream(_buffer.ToArray());
        ReadRange = _readStartPos <= _readEndPos ? $"({_readStartPos:N0} - {_readEndPos:N0})" : string.Empty;
        var nextPos = _readEndPos + 1;
        // Proposes the next chunk and wraps to 0 at the end. With Length 250000, reads cover
        // 0-102399 and 102400-204799, then 204800-249999 (45200 bytes), after which nextPos 250000
        // resets the start to 0.
        StartPosition = nextPos < Length ? $"{nextPos}" : $"{0}";
    }

    private async Task ReadCoreAsync(CancellationToken cancellationToken)
    {
        var startPos = Convert.ToInt64(StartPosition);
        var buffer = new Memory<byte>(new byte[DefaultBufferSize]);

        long currentPos;
        // When the start is exactly where the last read ended, the file position is used as it is.
        // Any other start needs an absolute seek.
        if ((_readEndPos + 1) != startPos)
        {
            currentPos = await Container.Object.SeekAsync(startPos, ORiN3FileSeekOrigin.Begin, cancellationToken).ConfigureAwait(false);
        }
        else
        {
            currentPos = await Container.Object.SeekAsync(0, ORiN3FileSeekOrigin.Current, cancellationToken).ConfigureAwait(false);
        }
        // The current position can be at or past the end, for example right after OpenAsync, whose
        // seek to End leaves it at Length; reading then restarts at the beginning.
        if (Length <= currentPos)
        {
            currentPos = await Container.Object.SeekAsync(0, ORiN3FileSeekOrigin.Begin, cancellationToken).ConfigureAwait(false);
        }

        // The read may return fewer bytes than the buffer holds, so the buffer and range are
        // trimmed to the returned size.
        var size = await Container.Object.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
        _buffer = buffer[..size];
        _readStartPos = currentPos;
        _readEndPos = (currentPos + size) - 1;
    }

    /// <summary>
    /// Each flag is recomputed from the container, so this is safe to call again after any status
    /// or argument change.
    /// </summary>
    protected override void RefreshStatus()
    {
        CanCreate = Container.CanCreate;
        CanDelete = Container.Attached;
        CanOpen = Container.Attached && !Container.Opened && (!OpenButtonEnabled || !string.IsNullOrEmpty(OpenArguments));
        CanClose = Container.Attached && Container.Opened && (!CloseButtonEnabled || !string.IsNullOrEmpty(CloseArguments));
        CanRead = Container.Attached && Container.Opened;

        // A detached file drops the shown data and resets the read view. Assigning null to
        // DataStream disposes the old stream.
        if (!Container.Attached)
        {
            DataStream = null;
            ReadRange = string.Empty;
            StartPosition = $"{0}";
            Length = 0;
            IsVisibleOptions = false;
        }
    }

    /// <summary>
    /// Keeps the file data in step with the bound value and records old and new values under the
    /// property name, so undo can restore them.
    /// </summary>
    partial void OnTypeChanged(string oldValue, string newValue)
    {
        _data.Type = newValue;
        AddHistory(nameof(Type), oldValue, newValue);
    }

    partial void OnOptionChanged(string oldValue, string newValue)
    {
        _data.Option = newValue;
        AddHistory(nameof(Option), oldValue, newValue);
    }

    partial void OnTagChanged(string oldValue, string newValue)
    {
        _data.Tag = newValue;
        AddHistory(nameof(Tag), oldValue, newValue);
    }

    /// <summary>
    /// CanOpen depends on the open arguments, so the status is re-evaluated.
    /// </summary>
    partial void OnOpenArgumentsChanged(string value)
    {
        RefreshStatus();
    }

    /// <summary>
    /// CanClose depends on the close arguments, so the status is re-evaluated.
    /// </summary>
    partial void OnCloseArgumentsChanged(string value)
    {
        RefreshStatus();
    }

    /// <summary>
    /// Every replacement of the displayed stream releases the previous one; OnClosedPanel disposes
    /// the last one.
    /// </summary>
    partial void OnDataStreamChanged(Stream oldValue, Stream newValue)
    {
        oldValue?.Dispose();
    }
}
