/*
 * Backs the settings panel for a remote engine entry of the project. Init resolves the engine's
 * data, then copies its endpoint values into the observable properties. ShowSetting writes the
 * dialog's accepted results into the data object, not into the panel. The panel properties change
 * only when the messenger delivers a Receive message, each copying a new value. Connection status
 * and instance messages carry no values used here; they trigger RefreshProperties, which fills the
 * read-only InstanceId and Version from the shared connection status.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Configurator.ViewModel.RemoteEngineService;
using Design.ORiN3.Provider.V1.Base;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Microsoft.Extensions.Configuration;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{
    public partial class RemoteEngineSettingPanelViewModel :
        ORiN3SettingPanelViewModel<IORiN3Data>,
        IRecipient<RemoteEngineNameChangedMessage>,
        IRecipient<RemoteEngineCommentChangedMessage>,
        IRecipient<RemoteEngineHostChangedMessage>,
        IRecipient<RemoteEnginePortChangedMessage>,
        IRecipient<RemoteEngineManualPortChangedMessage>,
        IRecipient<RemoteEngineManualPortSpecifiedChangedMessage>,
        IRecipient<RemoteEngineProtocolChangedMessage>,
        IRecipient<RemoteEngineCertificateFileChangedMessage>,
        IRecipient<RemoteEngineConnectionStatusChangedMessage>,
        IRecipient<RemoteEngineInstanceChangedMessage>
    {
        /// <summary>
        /// The ORiN3 engine is no ORiN3 object: it has no container, so its panel shows no property or execute tab.
        /// </summary>
        protected override IORiN3Container<Design.ORiN3.Provider.V1.Base.IORiN3Object> ORiN3ObjectContainer => throw new NotSupportedException();

        /// <summary>
        /// Supplies the dialog that ShowSetting opens.
        /// </summary>
        private readonly IRemoteEngineDialogService remoteEngineDialogService;
        /// <summary>
        /// Provides the Connected flag and Status that RefreshProperties reads.
        /// </summary>
        private readonly IRemoteEngineConnectionStatus remoteEngineConnectionStatus;

        public RemoteEngineSettingPanelViewModel(
            IMessenger messenger,
            IProjectsVault projectsVault,
            IORiN3ConfiguratorBusyDialogService busyDialogService,
            IORiN3ConfiguratorMessageBoxService messageBoxService,
            IORiN3Containers orin3Containers,
            IObjectConfigurationDialogService objectConfigurationDialogService,
            IObjectValueSerializer valueSerializer,
            IObjectValueDeserializer valueDeserializer,
            IGlobalUndoService<string> undoService,
            IRemoteEngineDialogService remoteEngineDialogService,
            IDispatcherWrapper dispatcherWrapper,
            IConfiguration configuration,
            IRemoteEngineConnectionStatus remoteEngineConnectionStatus,
            ILogger<PropertyTabViewModel<IORiN3Data>> propertyLogger,
            IAppOptionVault appOption
            ) : base(messenger, projectsVault, busyDialogService, messageBoxService, orin3Containers, objectConfigurationDialogService, valueSerializer, valueDeserializer, undoService, dispatcherWrapper, configuration, propertyLogger, appOption)
        {
            this.remoteEngineDialogService = remoteEngineDialogService;
            this.remoteEngineConnectionStatus = remoteEngineConnectionStatus;

            // Backing fields are written directly, so no change notifications or generated change
            // hooks run during construction.
            _host = string.Empty;
            _certificateFile = string.Empty;
            _certificatePassword = string.Empty;
            _instanceId = string.Empty;
            _version = string.Empty;
            // Lists every ProtocolType member as a selectable choice, in Enum.GetValues order.
            Protocols = new(Enum.GetValues<ProtocolType>());
        }

        /// <summary>
        /// Expects dockState to carry a data id of type IId&lt;IORiN3Data&gt;; the first such id is
        /// turned into an ORiN3 id and passed to the typed Init overload.
        /// </summary>
        public override void Init(IDockState dockState)
        {
            base.Init(dockState);
            var id = dockState.DataIds
                .Where(x => x.Type == typeof(IId<IORiN3Data>))
                .FirstOrDefault()!;
            var obtainer = ProjectsVault.GetORiN3Objects();
            var orin3Id = obtainer.CreateORiN3Id(id.Id);
            Init(orin3Id);
        }

        public void Init(IId<IORiN3Data> id)
        {
            // The using declaration keeps _initLock held until this method returns, so every
            // assignment below happens under it.
            using var _ = _initLock.Lock();
            // The id's string form keys the undo history; if ToString returns null, an empty key
            // is used.
            this.UndoServiceKey = id.ToString() ?? string.Empty;
            this.UseUndoRedo = false;

            // The base Init is given a selector that fetches this engine's data by id. The lines
            // below read _data, so they rely on this call having loaded it.
            Init(id, ( i, o ) => o.GetORiN3( id ));

            // Only these six endpoint values are copied from _data here; Name and Comment are not
            // assigned in this method.
            Host = _data.Host;
            Port = _data.Port;
            ManualPort = _data.ManualPort;
            ManualPortSpecified = _data.ManualPortSpecified;
            Protocol = _data.Protocol;
            CertificateFile = _data.CertificateFile;

            // Recomputes the read-only status fields after the data is loaded.
            RefreshProperties();
        }

        /// <summary>
        /// Generated as ShowSettingCommand. A cancelled dialog leaves everything unchanged. On
        /// acceptance, only _data is updated; the panel properties follow later through the Receive
        /// handlers.
        /// </summary>
        [RelayCommand]
        private void ShowSetting()
        {
            if (remoteEngineDialogService.ShowRemoteEngineSettingDialog(ORiN3ObjectId, out var setting))
            {
                _data.Name = setting.Name;
                _data.Comment = setting.Comment;
                _data.ManualPort = setting.ManualPort;
                _data.ManualPortSpecified = setting.ManualPortSpecified;
                // Host, port, protocol, certificate file and password are applied in one
                // SetEndpointConnection call. Name, comment and the manual port fields are
                // assigned one by one above.
                _data.SetEndpointConnection(
                    setting.Host,
                    setting.Port,
                    setting.Protocol,
                    setting.CertificateFile,
                    setting.CertificatePassword);
            }
        }

        /// <summary>
        /// Uses "-" for any value it cannot show. For example, Connected true with a null Status
        /// gives "-" for both fields, and any disconnected state also gives "-".
        /// </summary>
        private void RefreshProperties()
        {
            if (remoteEngineConnectionStatus.Connected)
            {
                InstanceId = remoteEngineConnectionStatus.Status?.InstanceId ?? "-";
                Version = remoteEngineConnectionStatus.Status?.Version ?? "-";
            }
            else
            {
                InstanceId = "-";
                Version = "-";
            }
        }

        /// <summary>
        /// Each of these handlers copies the message's NewValue into one panel property and leaves
        /// _data alone.
        /// </summary>
        public void Receive(RemoteEngineNameChangedMessage message)
        {
            Name = message.NewValue;
        }

        public void Receive(RemoteEngineCommentChangedMessage message)
        {
            Comment = message.NewValue;
        }

        public void Receive(RemoteEngineProtocolChangedMessage message)
        {
            Protocol = message.NewValue;
        }

        public void Receive(RemoteEngineHostChangedMessage message)
        {
            Host = message.NewValue;
        }

        public void Receive(RemoteEnginePortChangedMessage message)
        {
            Port = message.NewValue;
        }

        public void Receive(RemoteEngineManualPortChangedMessage message)
        {
            ManualPort = message.NewValue;
        }

        public void Receive(RemoteEngineManualPortSpecifiedChangedMessage message)
        {
            ManualPortSpecified = message.NewValue;
        }

        public void Receive(RemoteEngineCertificateFileChangedMessage message)
        {
            CertificateFile = message.NewValue;
        }

        /// <summary>
        /// The message contents are ignored; the status is read again from
        /// remoteEngineConnectionStatus.
        /// </summary>
        public void Receive(RemoteEngineConnectionStatusChangedMessage message)
        {
            RefreshProperties();
        }

        /// <summary>
        /// An instance change is treated like a status change: both fields are recomputed from the
        /// current connection status.
        /// </summary>
        public void Receive(RemoteEngineInstanceChangedMessage message)
        {
            RefreshProperties();
        }
    }
}
