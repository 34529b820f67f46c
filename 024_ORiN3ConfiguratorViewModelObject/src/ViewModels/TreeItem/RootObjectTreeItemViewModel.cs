/*
 * Acts as the object-explorer tree node for one ORiN3 root object. It keeps its Children, display
 * name, updated flag and context-menu states in step with the project model by handling messenger
 * messages, each of which hands an action to the inherited OnReceived. Its menu actions work in
 * different ways: add and remove edit the model through dialogs, while create, attach and detach
 * go through the container and attachment services. Log, manual and license actions open panels or
 * shell-launched documents. Init must run after construction and before anything reads Parent,
 * Data or Container. The _isAttachedBefore flag, shared by the create and attach paths, decides
 * whether a provider-log clearing confirmation is shown first.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.ViewModel.Attach;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using Prism.Services.Dialogs;
using Model = Design.ORiN3.Configurator.Model;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public partial class RootObjectTreeItemViewModel :
    ORiN3TreeItemViewModel<IORiN3RootObjectData>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.RootObjectNameChangedMessage>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.RootObjectCommentChangedMessage>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.RootObjectTelemetryEndpointUpdatedMessage>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ObjectPropertyChangedMessage<IORiN3RootObjectData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ObjectCollectionChangedMessage<IORiN3RootObjectData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ControllerData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ModuleData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3EventData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3FileData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3JobData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3StreamData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3VariableData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ControllerData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ModuleData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3EventData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3FileData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3JobData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3StreamData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3VariableData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3ControllerData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3ModuleData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3EventData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3FileData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3JobData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3StreamData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3VariableData>>,
    IRecipient<Model.Data.Project.Setting.Messages.ORiN3Objects.ObjectsCollectionChangedMessage>,
    IRecipient<Model.ORiN3s.Messages.ObjectAttachedChangedMessage>
{
    // Services used only by this subclass; the constructor hands the shared ones such as the
    // messenger, busy dialog and message box to the base class instead.
    private readonly IObjectConfigurationDialogService _objectConfigurationDialogService;
    private readonly IDockingPanelControlService _dockingPanelControlService;
    private readonly IDockingDataCreator _dockingDataCreator;
    private readonly IAttachmentService _attachmentService;
    private readonly IORiN3ConfiguratorDisplaySuppressibleDialogService _displaySuppressibleDialogService;
    private readonly ICodeGeneratorProvider _codeGeneratorProvider;
    private readonly IRemoteEngineManualUriGetter _remoteEngineManualUriGetter;
    private readonly IAppOptionVault _appOptionVault;
    private readonly IAppOptionSaver _appOptionSaver;

    // Menu entries built in the constructor; RefreshStatus later toggles the create, attach,
    // detach and delete entries from the container state.
    private readonly ContextMenuItemViewModel _addContextMenu;
    private readonly ContextMenuItemViewModel _removeContextMenu;
    private readonly ContextMenuItemViewModel _createContextMenu;
    private readonly ContextMenuItemViewModel _createAllContextMenu;
    private readonly ContextMenuItemViewModel _deleteContextMenu;
    private readonly ContextMenuItemViewModel _attachContextMenu;
    private readonly ContextMenuItemViewModel _attachAllContextMenu;
    private readonly ContextMenuItemViewModel _detachContextMenu;
    private readonly ContextMenuItemViewModel _showLogContextMenu;
    private readonly ContextMenuItemViewModel _showProviderManualContextMenu;
    private readonly ContextMenuItemViewModel _showProviderLicenseContextMenu;

    // The field is assigned only in Init, and [NotNull] only silences nullable analysis. Reading
    // Parent before Init calls a null delegate and throws NullReferenceException.
    [NotNull]
    private Func<IORiN3ObjectsData, IORiN3RootObjectRetainer>? _parentGetter;

    /// <summary>
    /// 一度アタッチされると true になる。
    /// アタッチ前にプロバイダログのクリアを確認するかどうかの判断に使用する。
    /// </summary>
    private bool _isAttachedBefore;

    // Chooses which confirmation text AllowProviderLogClearing shows, depending on whether the
    // user is creating or attaching.
    private enum MessageAttachBefore
    {
        Create,
        Attach
    }

    // The container is looked up again by Id on every access, so RefreshStatus reads the current
    // container state each time rather than a cached one.
    private IORiN3Container<Design.ORiN3.Provider.V1.IRootObject> Container => _orin3Containers.GetORiN3RootObject(Id);

    // Each access re-reads the ORiN3 objects from the project vault and applies the getter
    // supplied to Init, so the parent is resolved against the current project data.
    private IORiN3RootObjectRetainer Parent => _parentGetter(_projectsVault.GetORiN3Objects());

    // Counts the parent's children that come before the first root object whose Id equals this
    // one, and non-root children count too. For children [A, B, this], TakeWhile stops at the
    // third item and yields 2. If no match is found, the result equals the total child count.
    private int MyIndex => Parent.GetChildren()
        .TakeWhile(it => it is not IORiN3RootObjectData e || !e.Id.Equals(Id))
        .Count();

    // Common dependencies are forwarded to the base constructor. The menu is fully built here, but
    // its enabled states are corrected only once Init calls RefreshStatus.
    public RootObjectTreeItemViewModel(
        IMessenger messenger,
        IServiceProvider serviceProvider,
        IProjectsVault projectVault,
        IORiN3ContainerDisposer orin3ContainerDisposer,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IDockingPanelControlService dockingPanelControlService,
        IDockingDataCreator dockingDataCreator,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IORiN3ConfiguratorDisplaySuppressibleDialogService displaySuppressibleDialogService,
        IAttachmentService attachmentService,
        ICodeGeneratorProvider codeGeneratorProvider,
        IRemoteEngineManualUriGetter remoteEngineManualUriGetter,
        IDispatcherWrapper dispatcherWrapper,
        IAppOptionVault appOptionVault,
        IAppOptionSaver appOptionSaver,
        IClipboardHelper clipboardHelper)
        : base(messenger, serviceProvider, projectVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
    {
        _objectConfigurationDialogService = objectConfigurationDialogService;
        _dockingPanelControlService = dockingPanelControlService;
        _dockingDataCreator = dockingDataCreator;
        _attachmentService = attachmentService;
        _displaySuppressibleDialogService = displaySuppressibleDialogService;
        _codeGeneratorProvider = codeGeneratorProvider;
        _remoteEngineManualUriGetter = remoteEngineManualUriGetter;
        _appOptionVault = appOptionVault;
        _appOptionSaver = appOptionSaver;

        // Delete starts disabled and every other entry starts enabled. These are only initial
        // values until RefreshStatus runs. Remove shows "Del" as its gesture text.
        _addContextMenu = new ContextMenuItemViewModel(AddChild) { HeaderText = Properties.Resources.ContextMenuTitle_Add, IsEnabled = true };
        _removeContextMenu = new ContextMenuItemViewModel(Remove) { HeaderText = Properties.Resources.ContextMenuTitle_Remove, IsEnabled = true, InputGestureText = "Del" };
        _createContextMenu = new ContextMenuItemViewModel(Create) { HeaderText = Properties.Resources.ContextMenuTitle_Create, IsEnabled = true };
        _createAllContextMenu = new ContextMenuItemViewModel(CreateAll) { HeaderText = Properties.Resources.ContextMenuTitle_CreateAll, IsEnabled = true };
        _deleteContextMenu = new ContextMenuItemViewModel(Delete) { HeaderText = Properties.Resources.ContextMenuTitle_Delete, IsEnabled = false };
        _showLogContextMenu = new ContextMenuItemViewModel(ShowProviderLogPanel) { HeaderText = Properties.Resources.ContextMenuTitle_ShowLog, IsEnabled = true };
        _attachContextMenu = new ContextMenuItemViewModel(Attach) { HeaderText = Properties.Resources.ContextMenuTitle_Attach, IsEnabled = true };
        _attachAllContextMenu = new ContextMenuItemViewModel(AttachAll) { HeaderText = Properties.Resources.ContextMenuTitle_AttachAll, IsEnabled = true };
        _detachContextMenu = new ContextMenuItemViewModel(Detach) { HeaderText = Properties.Resources.ContextMenuTitle_Detach, IsEnabled = true };
        _showProviderManualContextMenu = new ContextMenuItemViewModel(ShowProviderManual) { HeaderText = Properties.Resources.ContextMenuTitle_Manual, IsEnabled = true };
        _showProviderLicenseContextMenu = new ContextMenuItemViewModel(ShowProviderLicense) { HeaderText = Properties.Resources.ContextMenuTitle_License, IsEnabled = true };

        // Fixes the visible menu order. The show, move and generate-code entries come from the
        // base class, and the single separator instance is reused between groups.
        ContextMenuItems.Add(_showContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_addContextMenu);
        ContextMenuItems.Add(_removeContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_createContextMenu);
        ContextMenuItems.Add(_createAllContextMenu);
        ContextMenuItems.Add(_deleteContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_attachContextMenu);
        ContextMenuItems.Add(_attachAllContextMenu);
        ContextMenuItems.Add(_detachContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_showLogContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_moveContextMenu);
        ContextMenuItems.Add(_generateCodeContextMenu);
        ContextMenuItems.Add(_showProviderManualContextMenu);
        ContextMenuItems.Add(_showProviderLicenseContextMenu);
    }

    // The order of steps matters. The parent getter must be stored before RefreshMovable reads
    // Parent through MyIndex, and the base Init must bind Id and Data before the existing children
    // are read.
    public void Init(IId<IORiN3RootObjectData> id, Func<IORiN3ObjectsData, IORiN3RootObjectRetainer> parentGetter)
    {
        _parentGetter = parentGetter;
        // The base Init receives a lookup that finds this root object by Id in the ORiN3 objects.
        Init(id, (i, o) => o.GetORiN3RootObject(i));
        RefreshMovable();
        RefreshStatus();
        // Builds a child node for each child already present in the model; later changes arrive
        // through the ChildrenInserted, ChildrenRemoved and ChildrenMoved handlers.
        foreach (var it in Data.GetChildren())
        {
            AddChild(it);
        }
    }

    // Opens the root-object setting panel, identified by the id type and a Guid parsed from the
    // Id's string form. Guid.Parse throws FormatException if that string is not a GUID.
    protected override void ShowEditor()
    {
        var data = _dockingDataCreator.CreateDataIdInformation(
            typeof(IId<IORiN3RootObjectData>),
            Guid.Parse($"{Id}"));

        _dockingPanelControlService.Show<RootObjectSettingPanelViewModel>([data]);
    }

    // Asks the add dialog for a new child and stores it in the model with the Add method that
    // matches its concrete type. The new Id is returned. Null is returned when the dialog is
    // declined or the data matches none of the seven types. No tree node is created here.
    protected override IId? OnAddChild()
    {
        if (_objectConfigurationDialogService.ShowAddORiN3ObjectDialog(Id, out var data))
        {
            switch (data)
            {
                case IORiN3ControllerData e:
                    Data.AddORiN3ControllerData(e);
                    return e.Id;

                case IORiN3ModuleData e:
                    Data.AddORiN3ModuleData(e);
                    return e.Id;

                case IORiN3VariableData e:
                    Data.AddORiN3VariableData(e);
                    return e.Id;

                case IORiN3EventData e:
                    Data.AddORiN3EventData(e);
                    return e.Id;

                case IORiN3FileData e:
                    Data.AddORiN3FileData(e);
                    return e.Id;

                case IORiN3JobData e:
                    Data.AddORiN3JobData(e);
                    return e.Id;

                case IORiN3StreamData e:
                    Data.AddORiN3StreamData(e);
                    return e.Id;
            }
        }

        return null;
    }

    // Asks for confirmation, then deletes the container and removes the data inside the busy
    // dialog.
    public override void Remove()
    {
        if (_messageBoxService.ShowWarning(Properties.Resources.Message_RemoveObject, MessageBoxButton.YesNo)
            == MessageBoxResult.Yes)
        {
            var result = _busyDialogService.Show(
                async cancellationToken => await _orin3ContainerDisposer.DeleteAndRemoveData(Id, Parent, cancellationToken).ConfigureAwait(false));
            // Cancel ends quietly. Abort shows the exception that the busy dialog placed in its
            // parameters.
            if (result.Result == ButtonResult.Cancel)
            {
                return;
            }

            if (result.Result == ButtonResult.Abort)
            {
                var e = result.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Properties.Resources.Message_FailedToDelete, e);
                return;
            }

            // Sent for any result other than Cancel or Abort, after the delete has run.
            Messenger.Send(new RootObjectRemovedMessage(Id));
        }
    }

    // Attaches this root object alone, which is why the third argument is false; AttachAll passes
    // true. A confirmation is needed only if an earlier attach or create already succeeded.
    private void Attach()
    {
        if (!AllowAttaching(MessageAttachBefore.Attach))
        {
            return;
        }

        // The attachment service needs the parent as IORiN3Data. Any other parent type makes this
        // a silent no-op.
        if (Parent is not IORiN3Data e)
        {
            return;  // ルートオブジェクトの親は必ず IORiN3Data です。
        }

        _attachmentService.Attach(e, Data, false);
        // Records the first successful attach so that later create or attach calls ask about
        // clearing the provider log. The flag is never reset, not even by Detach.
        if (!_isAttachedBefore && Attached)
        {
            _isAttachedBefore = true;
        }
    }

    /// <summary>
    /// Creating the provider again clears its log, so it is confirmed like an attach.
    /// </summary>
    protected override void Create()
    {
        // The confirmation is skipped the first time. After a successful create or attach, a
        // refusal here cancels the create.
        if (!AllowAttaching(MessageAttachBefore.Create))
        {
            return;
        }

        // Whether this counts as the first attach depends on the Attached property after
        // base.Create returns.
        base.Create();
        if (!_isAttachedBefore && Attached)
        {
            _isAttachedBefore = true;
        }
    }

    // Uses the same gate and flag update as Create, but runs the base CreateAll.
    protected override void CreateAll()
    {
        if (!AllowAttaching(MessageAttachBefore.Create))
        {
            return;
        }

        base.CreateAll();
        if (!_isAttachedBefore && Attached)
        {
            _isAttachedBefore = true;
        }
    }

    // Same as Attach except that true is passed to the attachment service.
    private void AttachAll()
    {
        if (!AllowAttaching(MessageAttachBefore.Attach))
        {
            return;
        }

        if (Parent is not IORiN3Data e)
        {
            return;  // ルートオブジェクトの親は必ず IORiN3Data です。
        }

        _attachmentService.Attach(e, Data, true);
        if (!_isAttachedBefore && Attached)
        {
            _isAttachedBefore = true;
        }
    }

    // Detaches without confirmation and leaves _isAttachedBefore unchanged, so the next create or
    // attach still asks.
    private void Detach()
    {
        _attachmentService.Detach(Data);
    }

    // Opens the provider log panel in the Content dock position for this root object's Guid.
    private void ShowProviderLogPanel()
    {
        var data = _dockingDataCreator.CreateDataIdInformation(
            typeof(IId<IORiN3RootObjectData>),
            Guid.Parse($"{Id}"));

        _dockingPanelControlService.Show<ProviderLogPanelViewModel>(DockPositionType.Content, [data]);
    }

    // Fetches the manual URI inside the busy dialog. Provider id and version are read beforehand,
    // and the lambda writes its result into the captured target.
    private void ShowProviderManual()
    {
        var providerId = Data.ProviderId;
        var version = Data.Version;
        var target = string.Empty;
        var result = _busyDialogService.Show(
            async cancellationToken =>
            {
                var uri = await _remoteEngineManualUriGetter.GetProviderManualUriAsync(providerId, version, cancellationToken).ConfigureAwait(true);
                target = uri;
            });

        // Cancel returns without a message. Abort shows a warning with the exception, and an empty
        // URI shows an error; only a non-empty URI is opened.
        if (result.Result == ButtonResult.Cancel)
        {
            return;
        }
        else if (result.Result == ButtonResult.Abort)
        {
            var e = result.Parameters.GetData<Exception>();
            _messageBoxService.ShowWarning(Properties.Resources.Message_FailedGetDocumentUri, e);
            return;
        }

        if (string.IsNullOrEmpty(target))
        {
            _messageBoxService.ShowError(Properties.Resources.Message_NoAvailableDocumentUri);
            return;
        }

        ShowDocumentHtml(target);
    }

    // Follows the same flow as ShowProviderManual, but asks for the license URI and reuses the
    // document-URI messages.
    private void ShowProviderLicense()
    {
        var providerId = Data.ProviderId;
        var version = Data.Version;
        var target = string.Empty;
        var result = _busyDialogService.Show(
            async cancellationToken =>
            {
                var uri = await _remoteEngineManualUriGetter.GetProviderLicenseUriAsync(providerId, version, cancellationToken).ConfigureAwait(true);
                target = uri;
            });

        if (result.Result == ButtonResult.Cancel)
        {
            return;
        }
        else if (result.Result == ButtonResult.Abort)
        {
            var e = result.Parameters.GetData<Exception>();
            _messageBoxService.ShowWarning(Properties.Resources.Message_FailedGetDocumentUri, e);
            return;
        }

        if (string.IsNullOrEmpty(target))
        {
            _messageBoxService.ShowError(Properties.Resources.Message_NoAvailableDocumentUri);
            return;
        }

        ShowDocumentHtml(target);
    }

    // UseShellExecute lets the operating system open the address with its default handler, such as
    // a browser for a web URI.
    private void ShowDocumentHtml(string address)
    {
        var info = new ProcessStartInfo(address) { UseShellExecute = true };
        try
        {
            _ = Process.Start(info);
        }
        catch (Win32Exception e)
        {
            // Only a Win32Exception with this exact ErrorCode shows an error. Any other
            // Win32Exception is caught and nothing is shown.
            if (e.ErrorCode == unchecked((int)0x80004005))
            {
                _messageBoxService.ShowError(Properties.Resources.Message_FailedToShowManual, e);
            }
        }
        catch (Exception e)
        {
            _messageBoxService.ShowError(Properties.Resources.Message_FailedToShowManual, e);
        }
    }

    // relativeIndex is added to the current index. For example, at index 3, -1 moves the item from
    // 3 to 2. MyIndex is evaluated for both arguments before the move happens.
    protected override void Move(int relativeIndex)
    {
        Parent.MoveORiN3RootObjectData(MyIndex, MyIndex + relativeIndex);
    }

    // The parent is cast with as, so a non-IORiN3Data parent passes null to the generator. Any
    // language other than C# or Python throws NotSupportedException.
    protected override string GenerateCode(SupportedCodeLanguages language)
    {
        var root = Parent as IORiN3Data;  // ルートオブジェクトの親は必ず IORiN3Data です。
        return language switch
        {
            SupportedCodeLanguages.CSharp => _codeGeneratorProvider.CSharp.GenerateRootObjectCode(root, Data),
            SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateRootObjectCode(root, Data),
            _ => throw new NotSupportedException(),
        };
    }

    // A name change and a comment change both only refresh the display name.
    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.RootObjectNameChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.RootObjectCommentChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    // Telemetry endpoint, property and collection changes all only recompute the updated flag.
    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.RootObjectTelemetryEndpointUpdatedMessage message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ObjectPropertyChangedMessage<IORiN3RootObjectData> message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ObjectCollectionChangedMessage<IORiN3RootObjectData> message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    // Builds a controller node for the inserted child. Its lookup finds this root object by Id,
    // the same way Init does for children that already exist.
    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ControllerData> message)
    {
        OnReceived(message.Id, () =>
            {
                AddController(message.ChildId, o => o.GetORiN3RootObject(Id));
            });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () =>
        {
            AddModule(message.ChildId, o => o.GetORiN3RootObject(Id));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () =>
        {
            AddVariable(message.ChildId, o => o.GetORiN3RootObject(Id));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () =>
        {
            AddEvent(message.ChildId, o => o.GetORiN3RootObject(Id));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () =>
        {
            AddFile(message.ChildId, o => o.GetORiN3RootObject(Id));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () =>
        {
            AddJob(message.ChildId, o => o.GetORiN3RootObject(Id));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenInsertedMessage<IORiN3RootObjectData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () =>
        {
            AddStream(message.ChildId, o => o.GetORiN3RootObject(Id));
        });
    }

    // Single throws InvalidOperationException unless exactly one controller node has the removed
    // child's Id.
    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ControllerData> message)
    {
        OnReceived(message.Id, () =>
        {
            RemoveChild(Children.OfType<ControllerTreeItemViewModel>().Single(it => it.Id == message.ChildId));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () =>
        {
            RemoveChild(Children.OfType<ModuleTreeItemViewModel>().Single(it => it.Id == message.ChildId));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () =>
        {
            RemoveChild(Children.OfType<VariableTreeItemViewModel>().Single(it => it.Id == message.ChildId));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () =>
        {
            RemoveChild(Children.OfType<EventTreeItemViewModel>().Single(it => it.Id == message.ChildId));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () =>
        {
            RemoveChild(Children.OfType<FileTreeItemViewModel>().Single(it => it.Id == message.ChildId));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () =>
        {
            RemoveChild(Children.OfType<JobTreeItemViewModel>().Single(it => it.Id == message.ChildId));
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenRemovedMessage<IORiN3RootObjectData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () =>
        {
            RemoveChild(Children.OfType<StreamTreeItemViewModel>().Single(it => it.Id == message.ChildId));
        });
    }

    // The message's indices are applied directly to Children, which holds every child kind. So
    // OldIndex and NewIndex must be positions within that combined list, and all seven handlers do
    // the same thing.
    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3ControllerData> message)
    {
        OnReceived(message.Id, () =>
        {
            Children.Move(message.OldIndex, message.NewIndex);
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () =>
        {
            Children.Move(message.OldIndex, message.NewIndex);
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () =>
        {
            Children.Move(message.OldIndex, message.NewIndex);
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () =>
        {
            Children.Move(message.OldIndex, message.NewIndex);
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () =>
        {
            Children.Move(message.OldIndex, message.NewIndex);
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () =>
        {
            Children.Move(message.OldIndex, message.NewIndex);
        });
    }

    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ChildrenMovedMessage<IORiN3RootObjectData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () =>
        {
            Children.Move(message.OldIndex, message.NewIndex);
        });
    }

    // This overload has no Id, so every such message re-evaluates whether this node can move up or
    // down among its siblings.
    public void Receive(Model.Data.Project.Setting.Messages.ORiN3Objects.ObjectsCollectionChangedMessage e)
    {
        OnReceived(RefreshMovable);
    }

    // Up is enabled unless this is the first child. Down is enabled unless it is the last. With 3
    // children and MyIndex 2, up is enabled and down is disabled because 3 equals 2 + 1.
    private void RefreshMovable()
    {
        _moveUpContextMenu.IsEnabled = MyIndex != 0;
        _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
    }

    // Any attach-state change triggers a status refresh, not only changes for this object.
    public void Receive(Model.ORiN3s.Messages.ObjectAttachedChangedMessage e)
    {
        OnReceived(RefreshStatus);
    }

    // Create and attach depend on CanCreate, while delete and detach depend on Attached. The
    // Attached property set last is what Create and Attach check when they update
    // _isAttachedBefore.
    private void RefreshStatus()
    {
        _createContextMenu.IsEnabled = Container.CanCreate;
        _createAllContextMenu.IsEnabled = Container.CanCreate;
        _deleteContextMenu.IsEnabled = Container.Attached;
        _attachContextMenu.IsEnabled = Container.CanCreate;
        _attachAllContextMenu.IsEnabled = Container.CanCreate;
        _detachContextMenu.IsEnabled = Container.Attached;
        Attached = Container.Attached;
    }

    // Used by Init to build nodes for existing children. Data of any other type is ignored.
    private void AddChild(IORiN3ObjectData objectData)
    {
        switch (objectData)
        {
            case IORiN3ControllerData e: AddController(e.Id, o => o.GetORiN3RootObject(Id)); return;
            case IORiN3ModuleData e: AddModule(e.Id, o => o.GetORiN3RootObject(Id)); return;
            case IORiN3VariableData e: AddVariable(e.Id, o => o.GetORiN3RootObject(Id)); return;
            case IORiN3EventData e: AddEvent(e.Id, o => o.GetORiN3RootObject(Id)); return;
            case IORiN3FileData e: AddFile(e.Id, o => o.GetORiN3RootObject(Id)); return;
            case IORiN3JobData e: AddJob(e.Id, o => o.GetORiN3RootObject(Id)); return;
            case IORiN3StreamData e: AddStream(e.Id, o => o.GetORiN3RootObject(Id)); return;
        }
    }

    // Before the first successful attach or create, nothing is asked and the operation goes ahead.
    private bool AllowAttaching(MessageAttachBefore messageFlg)
    {
        if (!_isAttachedBefore)
        {
            return true;
        }

        return AllowProviderLogClearing(messageFlg);
    }

    // Registers the suppression setting with a default of false so that the Get on the next line
    // finds an entry. A DoNotShow of true skips the dialog and allows the operation.
    private bool AllowProviderLogClearing(MessageAttachBefore messageFlg)
    {
        _appOptionVault.TryAddDisplaySuppressibleDialogData(DisplaySuppressibleDialogType.ConfirmProviderLogClearing, false);
        var option = _appOptionVault.GetDisplaySuppressibleDialogData(DisplaySuppressibleDialogType.ConfirmProviderLogClearing);
        if (option.DoNotShow)
        {
            return true;
        }

        // An enum value outside Create and Attach throws ArgumentException.
        var message = messageFlg switch
        {
            MessageAttachBefore.Create => Properties.Resources.Message_CreateProvider,
            MessageAttachBefore.Attach => Properties.Resources.Message_AttachProvider,
            _ => throw new ArgumentException($"An unexpected error occurred because an invalid parameter was passed. Error details:{messageFlg}"),
        };
        var dialogResult = _displaySuppressibleDialogService.ShowDisplaySuppressibleDialog(message);
        // A DialogResult of false or null counts as refusal and blocks the operation. On
        // acceptance, the checkbox state becomes the stored DoNotShow.
        if (dialogResult.DialogResult == true)
        {
            option.DoNotShow = dialogResult.IsChecked;
            using var cancellationTokenSource = new CancellationTokenSource();
            // The save task is started but not awaited, so true is returned without waiting for
            // the option file to be written.
            _ = _appOptionSaver.SaveFileAsync(cancellationTokenSource.Token).ConfigureAwait(true);
            return true;
        }
        else
        {
            return false;
        }
    }
}
