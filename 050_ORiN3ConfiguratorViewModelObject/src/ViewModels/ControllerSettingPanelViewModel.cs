/*
 * Backs the settings panel for one ORiN3 controller, binding its Type, Option and Tag to the
 * stored controller data and recording each change for undo. The dock state supplies the
 * controller and root object ids, and the two Init overloads turn them into typed ids and load the
 * panel. Open and close arguments stay only on the panel and are passed to the controller
 * container when Connect or Disconnect runs behind the busy dialog. The Can* flags are recomputed
 * from the container's state on init, on argument edits and on status-changed messages.
 */
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using ORiN3.Configurator.ViewResource;
using System.Threading;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

public partial class ControllerSettingPanelViewModel : ORiN3SettingPanelViewModel<IORiN3ControllerData>
    , IRecipient<ObjectStatusChangedMessage<IORiN3ControllerData>>
{
    /// <summary>
    /// Set only by RefreshStatus: true whenever the controller container is attached.
    /// </summary>
    [ObservableProperty]
    private bool _canDelete;

    [ObservableProperty]
    private bool _canConnect;

    [ObservableProperty]
    private bool _canDisconnect;

    /// <summary>
    /// Assigned in Init; EditOption reads it to find the provider id and version for the option
    /// editor.
    /// </summary>
    private IId<IORiN3RootObjectData> _rootObjectId;

    /// <summary>
    /// タイプ
    /// </summary>
    [ObservableProperty]
    string _type = string.Empty;

    /// <summary>
    /// オプション
    /// </summary>
    [ObservableProperty]
    string _option = string.Empty;

    /// <summary>
    /// タグ
    /// </summary>
    [ObservableProperty]
    string _tag = string.Empty;


    /// <summary>
    /// 開くときの引数
    /// </summary>
    [ObservableProperty]
    string _openArguments = string.Empty;

    /// <summary>
    /// 閉じる時の引数
    /// </summary>
    [ObservableProperty]
    string _closeArguments = string.Empty;

    /// <summary>
    /// 開くボタンのメニュー
    /// </summary>
    public ObservableCollection<DropDownButtonMenuItem> OpenButtonMenuItems { get; } = new();

    /// <summary>
    /// 閉じるボタンのメニュー
    /// </summary>
    public ObservableCollection<DropDownButtonMenuItem> CloseButtonMenuItems { get; } = new();

    /// <summary>
    /// Starts true and keeps that value until the first RefreshStatus copies the container's
    /// CanCreate.
    /// </summary>
    [ObservableProperty]
    private bool _canCreate = true;

    public ControllerSettingPanelViewModel(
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
        ILogger<PropertyTabViewModel<IORiN3ControllerData>> propertyLogger,
        IAppOptionVault appOption)
        : base(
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
    /// Looked up anew on each access from ORiN3ObjectId, so it follows whatever object the base
    /// Init has set.
    /// </summary>
    private IORiN3OpenerContainer<IController> Container => _orin3Containers.GetORiN3Controller(ORiN3ObjectId);

    private bool OpenButtonEnabled => !string.IsNullOrEmpty(OpenArguments);

    private bool CloseButtonEnabled => !string.IsNullOrEmpty(CloseArguments);

    protected override IORiN3Container<IORiN3Object> ORiN3ObjectContainer => Container;

    /// <summary>
    /// Hands RefreshStatus to the shared OnReceived together with the message id and the dispatcher
    /// wrapper.
    /// </summary>
    public void Receive(ObjectStatusChangedMessage<IORiN3ControllerData> message)
    {
        (this as IORiN3SettingView<IORiN3ControllerData>).OnReceived(message.Id, _dispatcherWrapper, RefreshStatus);
    }

    /// <summary>
    /// The base Init runs first, then the raw ids in the dock state are converted and passed to the
    /// typed Init.
    /// </summary>
    public override void Init(IDockState dockState)
    {
        base.Init(dockState);
        // IORiN3ControllerData
        var controllerId = dockState.DataIds
            .Where(x => x.Type == typeof(IId<IORiN3ControllerData>))
            .FirstOrDefault();
        // The first id of each type is taken: one for the controller and one for the root object
        // that owns it.
        var projectRootFolderId = dockState.DataIds
            .Where(x => x.Type == typeof(IId<IORiN3RootObjectData>))
            .FirstOrDefault();

        // The vault builds the typed controller and root object ids from the raw ids.
        var vault = ProjectsVault.GetORiN3Objects();

        Init(
            vault.CreateControllerId(controllerId.Id),
            vault.CreateRootObjectId(projectRootFolderId.Id));
    }
    /// <summary>初期化</summary>
    /// <param name="id">コントローラーID</param>
    /// <param name="rootObjectId">RootObjectID</param>
    public void Init(IId<IORiN3ControllerData> id, IId<IORiN3RootObjectData> rootObjectId)
    {
        // The lock is held until the method returns. The undo key is set before Type, Option and
        // Tag are assigned, because those setters call AddHistory.
        using var _ = _initLock.Lock();

        // 先に入力
        UndoServiceKey = id.ToString() ?? string.Empty;
        // Each Init call appends one Detail item to each menu; those items run the argument
        // editing commands.
        OpenButtonMenuItems.Add(new() { Header = Resources.DisplayName_Detail, Command = EditOpenArgumentsCommand });
        CloseButtonMenuItems.Add(new() { Header = Resources.DisplayName_Detail, Command = EditCloseArgumentsCommand });

        _rootObjectId = rootObjectId;

        // The lookup resolves this controller's container; _data is read only after this call.
        base.Init(id, (i, o) => o.GetORiN3Controller(id));

        // モデル内部にあるオブジェクトの内容を入れ込む
        Type = _data.Type;
        // Each assignment goes through the generated setter. A changed value fires OnXChanged,
        // which writes back to _data and adds history. For example, if _data.Type is the empty
        // string, it equals the initial value and no callback fires.
        Option = _data.Option;
        Tag = _data.Tag;

        RefreshStatus();
    }

    [RelayCommand]
    private void EditOption()
    {
        // The option editor needs the provider id and version that belong to the owning root
        // object.
        var rootData = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(_rootObjectId);
        if (!ShowOptionEditorDialog(rootData.ProviderId, rootData.Version, Type, Option, out var option))
        {
            // キャンセル
            return;
        }

        // Going through the property routes the new option to _data and the undo history by way of
        // OnOptionChanged.
        Option = option; // 暗黙的に更新
    }

    [RelayCommand]
    private void EditTag()
    {
        // If EditTag returns the same string, the setter sees no change and no history entry is
        // added.
        Tag = EditTag(Tag); // 暗黙的に更新
    }

    [RelayCommand]
    private void EditOpenArguments()
    {
        // Open arguments are not written to _data or to history; changing them only triggers
        // RefreshStatus.
        OpenArguments = EditArgument(OpenArguments); // 暗黙的に更新
    }
    [RelayCommand]
    private void EditCloseArguments()
    {
        CloseArguments = EditArgument(CloseArguments); // 暗黙的に更新
    }

    protected override void RefreshStatus()
    {
        // Create, delete, connect and disconnect availability all come from the container's
        // current state.
        CanCreate = Container.CanCreate;
        CanDelete = Container.Attached;
        // Connecting is allowed only while the container is attached and not yet opened.
        CanConnect = Container.Attached && !Container.Opened && (!OpenButtonEnabled || !string.IsNullOrEmpty(OpenArguments));
        // Disconnecting is allowed only while the container is attached and opened.
        CanDisconnect = Container.Attached && Container.Opened && (!CloseButtonEnabled || !string.IsNullOrEmpty(CloseArguments));
    }

    partial void OnTypeChanged(string oldValue, string newValue)
    {
        // Writes through to the model first, then records old and new values under the property
        // name for undo.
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
    /// Argument text takes part in the connect and disconnect conditions, so the flags are
    /// recomputed on every edit.
    /// </summary>
    partial void OnOpenArgumentsChanged(string value)
    {
        RefreshStatus();
        return;
    }

    partial void OnCloseArgumentsChanged(string value)
    {
        RefreshStatus();
        return;
    }
    /// <summary>
    /// Reads the arguments when the call runs, so edits made just before Connect are included.
    /// </summary>
    private Task OpenControllerAsync(CancellationToken t) => Container.OpenAsync(OpenArguments, t);
    private Task CloseControllerAsync(CancellationToken t) => Container.CloseAsync(CloseArguments, t);

    /// <summary>
    /// Connects the controller behind the busy dialog; a failure is shown with its exception.
    /// </summary>
    [RelayCommand]
    private void Connect()
        => ExecuteBehindBusyDialog(OpenControllerAsync, Resources.Message_FailedToConnectController);

    /// <summary>
    /// Mirrors Connect, using the close arguments and the disconnect failure message.
    /// </summary>
    [RelayCommand]
    private void Disconnect()
        => ExecuteBehindBusyDialog(CloseControllerAsync, Resources.Message_FailedToDisconnectController);
}
