/*
 * Drives the remote engine log panel. Once the project's single ORiN3 entry is known, it copies
 * that entry's Uri and Certificate into the base panel and attaches the log receiver. It also
 * keeps the title showing the Uri while the remote engine is connected. Init does this if the
 * entry already exists; otherwise the first matching connection-parameter message performs the
 * same steps later. _engineId is the shared key: UpdateId fills it lazily, and it decides which
 * messages are acted on, while connection status messages only refresh the title.
 */
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using Design.ORiN3.Configurator.Model.ConfiguratorLog.Messages;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using Design.ORiN3.GrpcChannelUtilities;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.Properties;
using System;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels
{
    /// <summary>
    /// エンジン停止要因のログを表示する<see cref="ManagedWindow"/>の<see cref="ViewModelBase"/>の実装クラス。
    /// </summary>
    public class EngineLogPanelViewModel : LogPanelViewModelBase,
        IRecipient<UpdateConnectionParameterRequestMessage<IORiN3Data>>,
        IRecipient<RemoteEngineConnectionStatusChangedMessage>
    {
        /// <summary>
        /// Used only to record exceptions caught in the connection-parameter handler.
        /// </summary>
        private readonly ILogger<EngineLogPanelViewModel> _logger;

        /// <summary>
        /// リモートエンジンの接続ステータス
        /// </summary>
        private readonly IRemoteEngineConnectionStatus _remoteEngineConnectionStatus;

        /// <summary>
        /// このウィンドウが担当するエンジンのID。
        /// </summary>
        /// <remarks>
        /// <see cref="Init"/>の呼び出し前に<see langword="null"/>であることがある。
        /// インスタンス生成後一度だけ設定される。
        /// </remarks>
        private IId<IORiN3Data> _engineId;

        /// <inheritdoc />
        public EngineLogPanelViewModel(
            ILogger<EngineLogPanelViewModel> logger,
            IMessenger messenger,
            IGrpcChannelPool grpcChannelPool,
            IAppStateVault appStateVault,
            IProjectsVault projectsVault,
            ILogReceiverManager logReceiverManager,
            IDatetimeColumnViewModel datetimeColumnViewModel,
            ILogTypeColumnViewModel logTypeColumnViewModel,
            IMessageColumnViewModel messageColumnViewModel,
            IRemoteEngineConnectionStatus remoteEngineConnectionStatus,
            IDispatcherWrapper dispatcherWrapper,
            IAppOptionVault appOption,
            IClipboardHelper clipboardHelper)
            : base(messenger, grpcChannelPool, appStateVault, projectsVault, logReceiverManager, datetimeColumnViewModel, logTypeColumnViewModel, messageColumnViewModel, dispatcherWrapper, appOption, clipboardHelper)
        {
            this._logger = logger;
            // Read on every title refresh, so the title reflects the connection state at that
            // moment.
            _remoteEngineConnectionStatus = remoteEngineConnectionStatus;
        }

        /// <inheritdoc />
        public override void Init(IDockState dockState)
        {
            base.Init(dockState);
            // May leave _engineId null when the project has no ORiN3 entry yet; the message
            // handler tries again later.
            UpdateId();
            if (_engineId is not null)
            {
                // Uri and Certificate are set before AttachLogReceiver is called, so they already
                // hold the engine's values at that point. Exceptions here are not caught, unlike
                // in the message handler.
                UpdateConnectionParameter();
                AttachLogReceiver();
            }
            // Runs even when no engine was found; the Uri suffix appears only if the remote engine
            // is connected and Uri is non-null.
            this.UpdateTitle();
        }

        /// <summary>
        /// エンジンのパラメータを更新する。
        /// </summary>
        /// <param name="message">エンジンのパラメータを更新するメッセージ。</param>
        /// <remarks>
        /// <see cref="IMessenger"/>のデフォルトであるWeakReferenceMessengerを使用していると<c>IORiN3ViewModel</c>のインスタンスがスコープ外となる度に
        /// 初期化されるなどの理由でメッセージが受信できないケースがありえる。
        /// 参照:<see href="https://learn.microsoft.com/ja-jp/windows/communitytoolkit/mvvm/messenger#1-choosing-the-correct-messenger"/>
        /// </remarks>
        public void Receive(UpdateConnectionParameterRequestMessage<IORiN3Data> message)
        {
            try
            {
                // Captured before UpdateId so the handler knows whether this message is the one
                // that first resolves the engine.
                var idWasNull = _engineId is null;
                if (idWasNull)
                {
                    UpdateId();
                }
                this.DoIfEngineIdEquals(message.Id, () =>
                {
                    UpdateConnectionParameter();
                    // Attaching and retitling happen only on the first resolution; later matching
                    // messages just refresh Uri and Certificate, so the receiver is not attached
                    // twice from here.
                    if (idWasNull)
                    {
                        AttachLogReceiver();
                        this.UpdateTitle();
                    }
                });
            }
            catch (Exception ex)
            {
                // Any failure, such as Single finding more than one ORiN3 entry, is logged and the
                // message is dropped.
                _logger.LogError(ex, $"Log panel error. [Message: {ex}]");
            }
        }

        /// <summary>
        /// リモートエンジンに対する処理の完了通知を受け取る。
        /// </summary>
        /// <param name="message">リモートエンジンに対する処理の完了の通知。</param>
        /// <remarks>
        /// <see cref="IMessenger"/>のデフォルトであるWeakReferenceMessengerを使用していると<c>IORiN3ViewModel</c>のインスタンスがスコープ外となる度に
        /// 初期化されるなどの理由でメッセージが受信できないケースがありえる。
        /// 参照:<see href="https://learn.microsoft.com/ja-jp/windows/communitytoolkit/mvvm/messenger#1-choosing-the-correct-messenger"/>
        /// </remarks>
        public void Receive(RemoteEngineConnectionStatusChangedMessage message)
        {
            // Uri is not re-read here; only the connected flag may have changed.
            this.UpdateTitle();
        }

        /// <summary>
        /// <see cref="_engineId"/>を更新する。
        /// </summary>
        private void UpdateId()
        {
            var orin3Data = ProjectsVault.GetORiN3Objects().GetORiN3s();
            if (orin3Data.Any())
            {
                // Single throws InvalidOperationException if there is more than one entry; with
                // none, _engineId keeps its previous value.
                _engineId = orin3Data.Single().Id;
            }
        }

        /// <summary>
        /// エンジンのパラメータを更新する。
        /// </summary>
        private void UpdateConnectionParameter()
        {
            var iorin3Data = ProjectsVault.GetORiN3Objects().GetORiN3(_engineId);
            this.Uri = iorin3Data.Uri;
            this.Certificate = iorin3Data.Certificate;
        }

        /// <summary>
        /// タイトルを更新する。
        /// </summary>
        private void UpdateTitle()
        {
            if (_remoteEngineConnectionStatus.Connected && Uri != null)
            {
                // Title is assigned through Dispatcher.InvokeAsync rather than directly. When
                // connected with a Uri, the title is the resource title followed by the Uri in
                // parentheses.
                this.Dispatcher.InvokeAsync(() => this.Title = $"{Resources.Title_RemoteEngineLog} ({this.Uri})");
            }
            else
            {
                this.Dispatcher.InvokeAsync(() => this.Title = Resources.Title_RemoteEngineLog);
            }
        }

        /// <summary>
        /// <paramref name="engineId"/>が等しければ<paramref name="action"/>を呼ぶ。
        /// </summary>
        /// <param name="engineId">確認するID。</param>
        /// <param name="action">IDが等しかった場合に呼ぶアクション。</param>
        private void DoIfEngineIdEquals(IId<IORiN3Data> engineId, Action action)
        {
            // Equals is called on the incoming id, so message.Id must be non-null; a still-null
            // _engineId is only passed in as the argument.
            if (engineId.Equals(this._engineId))
            {
                action();
            }
        }
    }
}
