/*
 * A tree node view model for one ORiN3 controller in the object explorer. The constructor builds
 * the node's context menu. Init must run next: it stores how to reach the parent retainer, binds
 * the node to its data by Id, sets the menu states and creates one child node for each existing
 * child object. After that, the node changes only through messenger messages. Each Receive method
 * hands its refresh or add/remove/move action to OnReceived, so the visible tree follows changes
 * to the project data and to the attached runtime object. Parent, Container and MyIndex are looked
 * up again on each access, so they always reflect the current project state.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.ViewModel.Attach;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Messages;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;
using Prism.Services.Dialogs;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

/// <summary>
/// ORiN コントローラを表す TreeItem の ViewModel。
/// </summary>
public partial class ControllerTreeItemViewModel :
    ORiN3TreeItemViewModel<IORiN3ControllerData>,
    IRecipient<ControllerNameChangedMessage>,
    IRecipient<ControllerCommentChangedMessage>,
    IRecipient<ObjectPropertyChangedMessage<IORiN3ControllerData>>,
    IRecipient<ObjectCollectionChangedMessage<IORiN3ControllerData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ControllerData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ModuleData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3VariableData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3EventData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3FileData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3JobData>>,
    IRecipient<ChildrenInsertedMessage<IORiN3ControllerData, IORiN3StreamData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ControllerData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ModuleData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3VariableData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3EventData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3FileData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3JobData>>,
    IRecipient<ChildrenRemovedMessage<IORiN3ControllerData, IORiN3StreamData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ControllerData, IORiN3ControllerData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ControllerData, IORiN3ModuleData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ControllerData, IORiN3VariableData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ControllerData, IORiN3EventData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ControllerData, IORiN3FileData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ControllerData, IORiN3JobData>>,
    IRecipient<ChildrenMovedMessage<IORiN3ControllerData, IORiN3StreamData>>,
    IRecipient<ObjectsCollectionChangedMessage>,
    IRecipient<ObjectAttachedChangedMessage>,
    IRecipient<ObjectStatusChangedMessage<IORiN3ControllerData>>
{
    /// <summary>
    /// オブジェクト設定ダイアログの表示を行うサービス。
    /// </summary>
    private readonly IObjectConfigurationDialogService _objectConfigurationDialogService;

    /// <summary>
    /// <see cref="ControllerSettingPanelViewModel"/>の表示に使用する。
    /// </summary>
    private readonly IDockingPanelControlService _dockingPanelControlService;
    /// <summary>
    /// <see cref="IDataIdInformation"/>の作成に使用する。
    /// </summary>
    private readonly IDockingDataCreator _dockingDataCreator;

    /// <summary>
    /// オブジェクトのアタッチと自動接続を行うサービス。
    /// </summary>
    private readonly IAttachmentService _attachmentService;

    /// <summary>
    /// 各コード生成の呼び出し窓口。
    /// </summary>
    private readonly ICodeGeneratorProvider _codeGeneratorProvider;

    /// <summary>
    /// [追加]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _addContextMenu;

    /// <summary>
    /// [削除]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _removeContextMenu;

    /// <summary>
    /// [作成]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _createContextMenu;

    /// <summary>
    /// [すべて作成]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _createAllContextMenu;

    /// <summary>
    /// [削除]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _deleteContextMenu;

    /// <summary>
    /// [アタッチ]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _attachContextMenu;

    /// <summary>
    /// [すべてアタッチ]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _attachAllContextMenu;
    /// <summary>
    /// [デタッチ]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _detachContextMenu;

    /// <summary>
    /// [接続]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _connectContextMenu;

    /// <summary>
    /// [切断]のメニュー。
    /// </summary>
    private readonly ContextMenuItemViewModel _disconnectContextMenu;

    /// <summary>
    /// 親となる <see cref="IORiN3ControllerRetainer"/> を取得するメソッド。
    /// </summary>
    [NotNull]
    private Func<IORiN3ObjectsData, IORiN3ControllerRetainer> _parentGetter;

    /// <summary>
    /// この TreeItem が参照するコントローラのコンテナ。
    /// </summary>
    private IORiN3OpenerContainer<global::Design.ORiN3.Provider.V1.IController> Container => _orin3Containers.GetORiN3Controller(Id);

    /// <summary>
    /// このオブジェクトの親。
    /// </summary>
    private IORiN3ControllerRetainer Parent => _parentGetter(_projectsVault.GetORiN3Objects());

    /// <summary>
    /// <see cref="Parent"/>における自身のインデックス。
    /// </summary>
    private int MyIndex => Parent.GetChildren().TakeWhile(it => it is IORiN3ControllerData e == false || e.Id.Equals(Id) == false).Count();

    /// <summary>
    /// <see cref="ControllerTreeItemViewModel"/>を初期化する。
    /// </summary>
    /// <param name="messenger">メッセージを送受信するメッセンジャー。</param>
    /// <param name="serviceProvider">サービスプロバイダ。</param>
    /// <param name="projectsVault">変更対象のプロジェクトのデータストア。</param>
    /// <param name="orin3ContainerDisposer">ORiN3 オブジェクトの VM 保存場所。</param>
    /// <param name="objectConfigurationDialogService">オブジェクトの検索条件設定や追加設定を行うダイアログの表示処理などを行うサービス。</param>
    /// <param name="dockingPanelControlService"><see cref="ControllerSettingPanelViewModel"/>の表示を行うサービス。</param>
    /// <param name="dockingDataCreator"><see cref="IDataIdInformation"/>の作成に使用する。</param>
    /// <param name="busyDialogService">ダイアログ。</param>
    /// <param name="messageBoxService">MessageBox サービス。</param>
    /// <param name="attachmentService">オブジェクトのアタッチと自動接続を行うサービス。</param>
    /// <param name="codeGeneratorProvider">各コード生成の呼び出し窓口。</param>
    /// <param name="dispatcherWrapper">ディスパッチヤーのラッパー。</param>
    /// <param name="clipboardHelper">クリップボード操作のヘルパー。</param>
    public ControllerTreeItemViewModel(
        IMessenger messenger, IServiceProvider serviceProvider, IProjectsVault projectsVault,
        IORiN3ContainerDisposer orin3ContainerDisposer,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IDockingPanelControlService dockingPanelControlService, IDockingDataCreator dockingDataCreator,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IAttachmentService attachmentService, ICodeGeneratorProvider codeGeneratorProvider,
        IDispatcherWrapper dispatcherWrapper, IClipboardHelper clipboardHelper
    ) : base(messenger, serviceProvider, projectsVault, orin3ContainerDisposer, busyDialogService, messageBoxService, dispatcherWrapper, clipboardHelper)
    {
        // These services are used only by the menu actions and the editor in this class; the base
        // constructor receives the shared services.
        _objectConfigurationDialogService = objectConfigurationDialogService;
        _dockingDataCreator = dockingDataCreator;
        _dockingPanelControlService = dockingPanelControlService;
        _attachmentService = attachmentService;
        _codeGeneratorProvider = codeGeneratorProvider;

        // Add and Remove are enabled for the whole life of the node because they work on project
        // data, not on the runtime object.
        _addContextMenu = new(AddChild)
        {
            HeaderText = Resources.ContextMenuTitle_Add,
            IsEnabled = true,
        };
        _removeContextMenu = new(Remove)
        {
            HeaderText = Resources.ContextMenuTitle_Remove,
            IsEnabled = true,
            InputGestureText = "Del",
        };
        // Create, Create All and Delete start disabled; RefreshStatus, called from Init and on
        // status messages, enables them from the container state.
        _createContextMenu = new(Create)
        {
            HeaderText = Resources.ContextMenuTitle_Create,
            IsEnabled = false,
        };
        _createAllContextMenu = new(CreateAll)
        {
            HeaderText = Resources.ContextMenuTitle_CreateAll,
            IsEnabled = false,
        };
        _deleteContextMenu = new(Delete)
        {
            HeaderText = Resources.ContextMenuTitle_Delete,
            IsEnabled = false,
        };
        // Attach, Attach All and Detach start enabled but are set again by the first RefreshStatus
        // call in Init.
        _attachContextMenu = new(Attach)
        {
            HeaderText = Resources.ContextMenuTitle_Attach,
            IsEnabled = true,
        };
        _attachAllContextMenu = new(AttachAll)
        {
            HeaderText = Resources.ContextMenuTitle_AttachAll,
            IsEnabled = true,
        };
        _detachContextMenu = new(Detach)
        {
            HeaderText = Resources.ContextMenuTitle_Detach,
            IsEnabled = true,
        };
        // Connect and Disconnect start disabled and become usable only once the container is
        // attached, as decided in RefreshStatus.
        _connectContextMenu = new(Connect)
        {
            HeaderText = Resources.ContextMenuTitle_Connect,
            IsEnabled = false,
        };
        _disconnectContextMenu = new(Disconnect)
        {
            HeaderText = Resources.ContextMenuTitle_Disconnect,
            IsEnabled = false,
        };

        // The menu order is Show, Add/Remove, Create/Create All/Delete, Attach/Attach All/Detach,
        // Connect/Disconnect, then Move and Generate Code, with separators between the groups; the
        // same separator instance is reused each time.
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
        ContextMenuItems.Add(_connectContextMenu);
        ContextMenuItems.Add(_disconnectContextMenu);
        ContextMenuItems.Add(ContextMenuSeparatorViewModel.Instance);
        ContextMenuItems.Add(_moveContextMenu);
        ContextMenuItems.Add(_generateCodeContextMenu);
    }

    /// <summary>
    /// 初期化。
    /// </summary>
    /// <param name="id">オブジェクトの ID。</param>
    /// <param name="parentGetter">親となる <see cref="IORiN3ControllerRetainer"/> を取得するメソッド。</param>
    public void Init(IId<IORiN3ControllerData> id, Func<IORiN3ObjectsData, IORiN3ControllerRetainer> parentGetter)
    {
        // This must be assigned before anything reads Parent, because Parent and MyIndex call
        // _parentGetter; RefreshMovable below depends on it.
        _parentGetter = parentGetter;
        // The static lambda tells the base class how to find this controller's data in the objects
        // data by Id, so that Data resolves to the current instance.
        Init(id, static (i, o) => o.GetORiN3Controller(i));
        // Sets Move Up/Down from the node's current position among its parent's children.
        RefreshMovable();
        // Syncs the menu states and the Attached/Started flags with the container before the node
        // is shown.
        RefreshStatus();

        // Only the children present at Init are added here; later additions arrive as
        // ChildrenInsertedMessage and go through the Receive handlers.
        foreach (var item in Data.GetChildren())
        {
            AddChild(item);
        }
    }

    /// <summary>
    /// 編集ウィンドウを表示する。
    /// </summary>
    protected override void ShowEditor()
    {
        // The root object id is obtained by a request message sent through the messenger, so this
        // node does not need a reference to the root; the response is turned into a string so that
        // it can be parsed as a Guid below.
        var rootObjectId = Messenger.Send<RequestRootObjectIdMessage>(new(this)).Response.ToString();
        var controllerId = Id.ToString();
        // Guid.Parse throws FormatException if either id string is not in GUID form, so both Id
        // types must format as GUIDs.
        IDataIdInformation rootObject = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3RootObjectData>), Guid.Parse(rootObjectId));
        IDataIdInformation controller = _dockingDataCreator.CreateDataIdInformation(typeof(IId<IORiN3ControllerData>), Guid.Parse(controllerId));

        // The panel gets the root id first and this controller's id second.
        _dockingPanelControlService.Show<ControllerSettingPanelViewModel>([rootObject, controller]);
    }

    /// <summary>
    /// 子データの追加を行う。
    /// </summary>
    /// <returns>状態の変化があったときは ID を返す。キャンセルなどで状態に変化がない場合は <see langword="null"/>。</returns>
    protected override IId? OnAddChild()
    {
        // The dialog returns false on cancel, and in that case nothing is added and null is
        // returned. On true, newObjectData is matched on its runtime type and added through the
        // matching Add method on Data.
        if (_objectConfigurationDialogService.ShowAddORiN3ObjectDialog(Id, out var newObjectData))
        {
            switch (newObjectData)
            {
                // Each case both adds the data and returns its Id, which reports the change. The
                // new child node is not created here; it is created when the resulting
                // ChildrenInsertedMessage is received.
                case IORiN3ControllerData controllerData:
                    Data.AddORiN3ControllerData(controllerData);
                    return controllerData.Id;
                case IORiN3ModuleData moduleData:
                    Data.AddORiN3ModuleData(moduleData);
                    return moduleData.Id;
                case IORiN3VariableData variableData:
                    Data.AddORiN3VariableData(variableData);
                    return variableData.Id;
                case IORiN3EventData eventData:
                    Data.AddORiN3EventData(eventData);
                    return eventData.Id;
                case IORiN3FileData fileData:
                    Data.AddORiN3FileData(fileData);
                    return fileData.Id;
                case IORiN3JobData jobData:
                    Data.AddORiN3JobData(jobData);
                    return jobData.Id;
                case IORiN3StreamData streamData:
                    Data.AddORiN3StreamData(streamData);
                    return streamData.Id;
            }
        }

        // This is reached on cancel and also when the dialog returns an object of a type that
        // matches none of the seven cases; the data is unchanged in both cases.
        return null;
    }

    /// <summary>
    /// この TreeItem が表すアイテムの削除を行う。
    /// </summary>
    public override void Remove()
    {
        // Deletion proceeds only after the user answers Yes to the warning; any other answer
        // leaves everything unchanged.
        if (_messageBoxService.ShowWarning(Resources.Message_RemoveObject, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        {
            // The busy dialog runs the asynchronous delete and passes its cancellation token to
            // DeleteAndRemoveData. Parent is resolved at this point, before the data is removed.
            var result = _busyDialogService.Show(async cancellationToken =>
            {
                await _orin3ContainerDisposer.DeleteAndRemoveData(Id, Parent, cancellationToken).ConfigureAwait(false);
            });
            // A result of Abort marks a failed delete; the exception is read from the result
            // parameters and shown together with the failure message. Other results show nothing.
            if (result.Result == ButtonResult.Abort)
            {
                var exception = result.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Resources.Message_FailedToDelete, exception);
            }
        }
    }

    /// <summary>
    /// この <see cref="ControllerTreeItemViewModel"/> に対応する ORiN3 オブジェクトの生成とアタッチを行う。
    /// </summary>
    private void Attach()
    {
        // The third argument false attaches only this controller.
        _attachmentService.Attach(Parent, Data, false);
    }

    /// <summary>
    /// この <see cref="ControllerTreeItemViewModel"/> の子要素も含めて、対応する ORiN3 オブジェクトの生成とアタッチを行う。
    /// </summary>
    private void AttachAll()
    {
        // The third argument true also attaches the children below this controller.
        _attachmentService.Attach(Parent, Data, true);
    }

    /// <summary>
    /// この <see cref="ControllerTreeItemViewModel"/> に対応する ORiN3 オブジェクトをデタッチする。
    /// </summary>
    private void Detach()
    {
        // Detach needs only the data, not the parent retainer.
        _attachmentService.Detach(Data);
    }

    /// <summary>
    /// この TreeItem のアイテムを移動する。
    /// </summary>
    /// <param name="relativeIndex">想定される移動先インデックスとの相対インデックス。</param>
    protected override void Move(int relativeIndex)
    {
        // Both MyIndex reads happen before the move call, so they give the same value. Example:
        // MyIndex 2 and relativeIndex -1 move the item from index 2 to index 1. MyIndex counts
        // every child of Parent that comes before this controller, including those that are not
        // controllers.
        Parent.MoveORiN3ControllerData(MyIndex, MyIndex + relativeIndex);
    }

    // GenerateCode returns the text for C# or Python from the matching generator. Any other
    // SupportedCodeLanguages value throws NotSupportedException.
    [SuppressMessage("Performance", "CA1859:パフォーマンスを向上させるには具象型を使用する", Justification = $"{nameof(ICodeGeneratorProvider)} を経由するため")]
    protected override string GenerateCode(SupportedCodeLanguages language) => language switch
    {
        SupportedCodeLanguages.Csharp => _codeGeneratorProvider.CSharp.GenerateControllerCode(Data),
        SupportedCodeLanguages.Python => _codeGeneratorProvider.Python.GenerateControllerCode(Data),
        _ => throw new NotSupportedException(),
    };

    #region メッセージ受取用メソッド群

    /// <inheritdoc/>
    public void Receive(ControllerNameChangedMessage message)
    {
        // A name change and a comment change both call RefreshDisplayName, so the displayed label
        // is rebuilt when either one changes.
        OnReceived(message.Id, RefreshDisplayName);
    }

    /// <inheritdoc/>
    public void Receive(ControllerCommentChangedMessage message)
    {
        OnReceived(message.Id, RefreshDisplayName);
    }

    /// <inheritdoc/>
    public void Receive(ObjectPropertyChangedMessage<IORiN3ControllerData> message)
    {
        // Changes to properties or collections of the controller data only refresh the updated
        // marker, not the label.
        OnReceived(message.Id, RefreshIsUpdated);
    }

    /// <inheritdoc/>
    public void Receive(ObjectCollectionChangedMessage<IORiN3ControllerData> message)
    {
        OnReceived(message.Id, RefreshIsUpdated);
    }

    /// <inheritdoc/>
    public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ControllerData> message)
    {
        // The lookup lambda resolves this controller, the parent of the new child, through the
        // current Id when it is called, so the new child node gets the same parent resolution as
        // the children added in Init.
        OnReceived(message.Id, () => AddController(message.ChildId, o => o.GetORiN3Controller(Id)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () => AddModule(message.ChildId, o => o.GetORiN3Controller(Id)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () => AddVariable(message.ChildId, o => o.GetORiN3Controller(Id)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () => AddEvent(message.ChildId, o => o.GetORiN3Controller(Id)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () => AddFile(message.ChildId, o => o.GetORiN3Controller(Id)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () => AddJob(message.ChildId, o => o.GetORiN3Controller(Id)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenInsertedMessage<IORiN3ControllerData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () => AddStream(message.ChildId, o => o.GetORiN3Controller(Id)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ControllerData> message)
    {
        // Single throws InvalidOperationException if no child node of that type has the removed
        // id, or if more than one does, so there must be exactly one matching node for each child
        // in the data.
        OnReceived(message.Id, () => RemoveChild(Children.OfType<ControllerTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3ModuleData> message)
    {
        // The same lookup, but limited to module nodes by OfType, so ids only need to be unique
        // within one node type for this match.
        OnReceived(message.Id, () => RemoveChild(Children.OfType<ModuleTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<VariableTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<EventTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<FileTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<JobTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenRemovedMessage<IORiN3ControllerData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () => RemoveChild(Children.OfType<StreamTreeItemViewModel>().Single(it => it.Id == message.ChildId)));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenMovedMessage<IORiN3ControllerData, IORiN3ControllerData> message)
    {
        // The message indices are applied directly to Children, so Children must stay in the same
        // order as the controller data's child list, with all child types in one shared sequence.
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenMovedMessage<IORiN3ControllerData, IORiN3ModuleData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenMovedMessage<IORiN3ControllerData, IORiN3VariableData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenMovedMessage<IORiN3ControllerData, IORiN3EventData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenMovedMessage<IORiN3ControllerData, IORiN3FileData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenMovedMessage<IORiN3ControllerData, IORiN3JobData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    /// <inheritdoc/>
    public void Receive(ChildrenMovedMessage<IORiN3ControllerData, IORiN3StreamData> message)
    {
        OnReceived(message.Id, () => Children.Move(message.OldIndex, message.NewIndex));
    }

    /// <inheritdoc/>
    public void Receive(ObjectsCollectionChangedMessage e)
    {
        // This call passes no id, so the Move Up/Down state is recomputed on any
        // objects-collection change, since a sibling being added or removed can change this node's
        // position.
        OnReceived(RefreshMovable);
    }

    private void RefreshMovable()
    {
        // Move Up is disabled only at index 0.
        _moveUpContextMenu.IsEnabled = MyIndex != 0;
        // Move Down is disabled when this node is last. Example: 3 children and MyIndex 2 give 3
        // == 3, so the item is disabled.
        _moveDownContextMenu.IsEnabled = Parent.GetChildren().Count() != MyIndex + 1;
    }

    /// <inheritdoc/>
    public void Receive(ObjectAttachedChangedMessage e)
    {
        // The attach state of another object can affect Container.CanCreate, so this call also
        // passes no id and refreshes the status.
        OnReceived(RefreshStatus);
    }

    /// <inheritdoc/>
    public void Receive(ObjectStatusChangedMessage<IORiN3ControllerData> message)
    {
        // A status change of this controller refreshes the same menu states as Init.
        OnReceived(message.Id, RefreshStatus);
    }

    // Each Container access looks up the container by Id again, so all eight menu states and both
    // flags are computed from its current state.
    private void RefreshStatus()
    {
        // Create, Create All, Attach and Attach All all follow CanCreate; Delete and Detach follow
        // Attached.
        _createContextMenu.IsEnabled = Container.CanCreate;
        _createAllContextMenu.IsEnabled = Container.CanCreate;
        _deleteContextMenu.IsEnabled = Container.Attached;
        _attachContextMenu.IsEnabled = Container.CanCreate;
        _attachAllContextMenu.IsEnabled = Container.CanCreate;
        _detachContextMenu.IsEnabled = Container.Attached;
        // Connect needs an attached but not opened object; Disconnect needs one that is attached
        // and opened. When attached, exactly one of the two is enabled; when not attached, neither
        // is.
        _connectContextMenu.IsEnabled = Container.Attached && Container.Opened == false;
        _disconnectContextMenu.IsEnabled = Container.Attached && Container.Opened;
        // Attached and Started mirror the container for the tree display. Started is true only
        // when the object is both attached and opened.
        Attached = Container.Attached;
        Started = Container.Attached && Container.Opened;
    }

    #endregion メッセージ受取用メソッド群

    /// <summary>
    /// 子データを 1 つ追加する。
    /// </summary>
    /// <param name="objectData">追加を行うデータ。</param>
    private void AddChild(IORiN3ObjectData objectData)
    {
        // The runtime type of the data chooses the node kind. Data matching none of the seven
        // cases is silently skipped, so no node is created for it.
        switch (objectData)
        {
            // Each Add call gets the child id and a lambda that resolves this controller as the
            // parent, as in the ChildrenInsertedMessage handlers.
            case IORiN3ControllerData controllerData:
                AddController(controllerData.Id, o => o.GetORiN3Controller(Id));
                break;
            case IORiN3ModuleData moduleData:
                AddModule(moduleData.Id, o => o.GetORiN3Controller(Id));
                break;
            case IORiN3VariableData variableData:
                AddVariable(variableData.Id, o => o.GetORiN3Controller(Id));
                break;
            case IORiN3EventData eventData:
                AddEvent(eventData.Id, o => o.GetORiN3Controller(Id));
                break;
            case IORiN3FileData fileData:
                AddFile(fileData.Id, o => o.GetORiN3Controller(Id));
                break;
            case IORiN3JobData jobData:
                AddJob(jobData.Id, o => o.GetORiN3Controller(Id));
                break;
            case IORiN3StreamData streamData:
                AddStream(streamData.Id, o => o.GetORiN3Controller(Id));
                break;
        }
    }
}
