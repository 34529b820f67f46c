/*
 * Drives a docked log panel bound to one ORiN3 root object. Init reads the root object id from the
 * dock state and finds its container. If that container is attached, Init loads the URI and
 * certificate and subscribes to the logs. Incoming messages are acted on only when their id
 * matches: they refresh connection data or the title, or remove the panel's dock state. A runtime
 * host change clears the logs whatever the id. Log receiver attach and detach reach the base only
 * while the container is in the matching state.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using Design.ORiN3.Configurator.Model.ConfiguratorLog.Messages;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects;
using Design.ORiN3.GrpcChannelUtilities;
using Design.ORiN3.Provider.V1;
using Grpc.Core;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.Properties;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
public partial class ProviderLogPanelViewModel : LogPanelViewModelBase,
    IRecipient<UpdateConnectionParameterRequestMessage<IORiN3RootObjectData>>,
    IRecipient<RootObjectRemovedMessage>,
    IRecipient<RootObjectNameChangedMessage>,
    IRecipient<RootObjectCommentChangedMessage>,
    IRecipient<RuntimeHostChangedMessage>
{
    public ProviderLogPanelViewModel(IMessenger messenger, IGrpcChannelPool grpcChannelPool, IAppStateVault appStateVault,
        IProjectsVault projectsVault, ILogReceiverManager logReceiverManager, IDatetimeColumnViewModel datetimeColumnViewModel,
        ILogTypeColumnViewModel logTypeColumnViewModel, IMessageColumnViewModel messageColumnViewModel, IORiN3Containers orin3Containers,
        IAppOptionVault appOption, IDispatcherWrapper dispatcherWrapper, IClipboardHelper clipboardHelper)
        : base(messenger, grpcChannelPool, appStateVault, projectsVault, logReceiverManager, datetimeColumnViewModel,
            logTypeColumnViewModel, messageColumnViewModel, dispatcherWrapper, appOption, clipboardHelper)
    {
        // Used once, in Init, to resolve the container for the root object id.
        _orin3Containers = orin3Containers;
        // Stays empty until UpdateTitle, called at the end of Init, copies the title into it.
        _description = string.Empty;
    }

    [ObservableProperty]
    private string _description;


    private IORiN3Containers _orin3Containers;

    /// <summary>
    /// Set in Init and compared against the id carried by each incoming message.
    /// </summary>
    private IId<IORiN3RootObjectData> RootObjectId
    {
        get;
        set;
    }

    private IORiN3Container<IRootObject> RootObjectContainer
    {
        get;
        set;
    }


    public override void Init(IDockState dockState)
    {
        base.Init(dockState);

        // Takes the first dock data id typed as a root object id and turns it into an id through
        // the project's ORiN3 objects.
        var displayStateId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault();
        SetRootObjectId(ProjectsVault.GetORiN3Objects().CreateRootObjectId(displayStateId.Id));

        // The container has to be set before the Attached check, because UpdateUri reads it
        // through UpdateConnectionParameter.
        RootObjectContainer = _orin3Containers.GetORiN3RootObject(RootObjectId);

        if (RootObjectContainer.Attached)
        {
            // 接続先情報などを更新し、ログの購読を開始する
            UpdateConnectionParameter();

            // 表示オブジェクトを開いた時点で購読していたいコンテナが Attached なら Logger を購読する
            AttachLogReceiver();
        }

        // The title is set whether or not the container is attached.
        UpdateTitle();
    }



    public void Receive(RuntimeHostChangedMessage message)
    {
        // Not filtered by root object id, so any runtime host change clears this panel's logs,
        // through the dispatcher.
        Dispatcher.Invoke(() => ClearLogs());
    }

    public void Receive(UpdateConnectionParameterRequestMessage<IORiN3RootObjectData> message)
    {
        DoIfRootObjectIdEquals(message.Id, () =>
        {
            UpdateConnectionParameter();
        });
    }

    public void Receive(RootObjectRemovedMessage message)
    {
        // ロガーを使用するオブジェクトが削除された場合には、自身をvaultから削除する
        DoIfRootObjectIdEquals(message.Id, () =>
        {
            // Removes this panel's own dock state, looked up by its Id rather than by the root
            // object id.
            ProjectsVault.GetProjectDisplayStateVault().TryRemoveDockState(Id);
        });
    }

    public void Receive(RootObjectNameChangedMessage message)
    {
        DoIfRootObjectIdEquals(message.Id, () =>
        {
            Dispatcher.Invoke(() => UpdateTitle());
        });
    }

    public void Receive(RootObjectCommentChangedMessage message)
    {
        DoIfRootObjectIdEquals(message.Id, () =>
        {
            Dispatcher.Invoke(() => UpdateTitle());
        });
    }



    /// <summary>
    /// logReceiverを<see cref="IORiN3RootObjectContainer"/>と新たにアタッチする
    /// </summary>
    /// <param name="logReceiver">logReceiver</param>
    /// <param name="channelArgs">新たにアタッチされるROの通信チャネル</param>
    protected override void OnLogReceiverAttached(ILogReceiver logReceiver, ChannelBase channelArgs)
    {
        // Attachment reaches the base only while the container is attached, so a receiver attached
        // while it is detached is ignored.
        if (RootObjectContainer.Attached)
        {
            base.OnLogReceiverAttached(logReceiver, channelArgs);
        }
    }

    /// <summary>     
    /// logReceiverを<see cref="IORiN3RootObjectContainer"/>からデタッチする
    /// </summary>
    /// <param name="logReceiver">logReceiver</param>
    protected override void OnLogReceiverDetached(ILogReceiver logReceiver)
    {
        // The reverse guard: detachment reaches the base only once the container is no longer
        // attached.
        if (!RootObjectContainer.Attached)
        {
            base.OnLogReceiverDetached(logReceiver);
        }
    }


    /// <summary>
    /// ORiNの情報を設定する
    /// </summary>
    /// <param name="rootObjectId">ORiNオブジェクトの識別子</param>
    private void SetRootObjectId(IId<IORiN3RootObjectData> rootObjectId)
    {
        RootObjectId = rootObjectId;
    }

    /// <summary>
    /// Containerからオブジェクトの接続情報を取得して反映する
    /// </summary>
    private void UpdateConnectionParameter()
    {
        // Runs before the certificate lookup, so the InvalidCastException from UpdateUri leaves
        // the certificate unchanged.
        UpdateUri();
        var rootObjectData = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(RootObjectId);
        // SingleOrDefault yields null when no ORiN3 entry exists and throws when there is more
        // than one.
        var orin3 = ProjectsVault.GetORiN3Objects().GetORiN3s().SingleOrDefault();
        // With SpecifyCertificate set, the root object's own certificate is used; otherwise the
        // one from the single ORiN3 entry is used, or null if there is none.
        Certificate = rootObjectData.SpecifyCertificate ? rootObjectData.Certificate : orin3?.Certificate;
    }

    /// <summary>
    /// Grpcの通信先のUriを取得する
    /// </summary>
    private void UpdateUri()
    {
        // Containerに保管したデータを取得する
        if (RootObjectContainer is IORiN3RootObjectContainer converted)
        {
            // LastAttachedUri comes from the container, not from the project data, so it reflects
            // the most recent attachment.
            Uri = converted.LastAttachedUri;
        }
        else
        {
            throw new InvalidCastException();
        }
    }

    /// <summary>
    /// ドックパネルのタイトルを更新する
    /// </summary>
    private void UpdateTitle()
    {
        var rootObjectData = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(RootObjectId);
        // For example, name "Robot1" and comment "Line A" give "Robot1 <suffix> Line A", where the
        // suffix comes from the resources; an empty comment leaves a trailing space.
        Title = $"{rootObjectData.Name} {Resources.Title_ProviderLogSuffix} {rootObjectData.Comment}";
        // Description always mirrors the title.
        Description = Title;
    }

    /// <summary>
    /// ハンドルするIDと同じであればアクションを実行する
    /// その他の場合は何もしない
    /// </summary>
    /// <param name="rootObjectId">rootObjectId</param>
    /// <param name="action">action</param>
    private void DoIfRootObjectIdEquals(IId<IORiN3RootObjectData> rootObjectId, Action action)
    {
        // Equality is decided by the incoming id's Equals, with this panel's id as the argument.
        if (rootObjectId.Equals(RootObjectId))
        {
            action();
        }
    }
}
