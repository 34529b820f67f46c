/*
 * Keeps the shared log receiver manager in step with the project's engine and provider connections
 * by reacting to messenger messages. Most handlers first send a request to refresh the affected
 * object's connection parameter, then resolve a URI and certificate and create, remove, attach,
 * detach, subscribe or unsubscribe the matching receiver. Engine endpoints are built from the
 * stored protocol, host and port, while provider endpoints use the runtime container's
 * LastAttachedUri. Exceptions from the lookups and manager calls are caught and logged, so a
 * failing update does not reach the sender.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using Design.ORiN3.Configurator.Model.ConfiguratorLog.Messages;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using Design.ORiN3.Configurator.Core.Base;
using ObservableRecipientBase = Design.ORiN3.Configurator.Core.Base.ObservableRecipientBase;

namespace ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// Receive messages and set the parameters of the connection destination
    /// </summary>
    public class LogReceiverAffectedMessageHandler : ObservableRecipientBase, Design.ORiN3.Configurator.Model.ConfiguratorLog.ILogReceiverAffectedMessageHandler, IDisposable,
        IRecipient<RemoteEngineConnectionStatusChangedMessage>,
        IRecipient<RuntimeHostChangedMessage>,
        IRecipient<ChildrenInsertedMessage<IORiN3Data>>,
        IRecipient<ObjectAttachedMessage<IORiN3RootObjectData>>,
        IRecipient<ObjectDetachedMessage<IORiN3RootObjectData>>,
        IRecipient<ObjectDeletedMessage<IORiN3RootObjectData>>
    {
        private readonly ILogger<LogReceiverAffectedMessageHandler> _logger;
        private readonly ILogReceiverManager _logReceiverManager;
        private readonly IProjectsVault _projectsVault;
        private readonly IORiN3Containers _orin3Containers;
        private bool _disposedValue = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public LogReceiverAffectedMessageHandler(
            ILogger<LogReceiverAffectedMessageHandler> logger,
            IMessenger messenger,
            IAppStateVault appStateVault,
            ILogReceiverManager logReceiverManager,
            IProjectsVault projectsVault,
            IORiN3Containers orin3Containers
            ) : base(messenger)
        {
            _logger = logger;
            _logReceiverManager = logReceiverManager;
            // Applies the app's log panel limit to the manager at construction; every handler
            // created pushes this value again.
            _logReceiverManager.SetMaxLogCount(appStateVault.LogPanelState.MaxCount);
            _projectsVault = projectsVault;
            _orin3Containers = orin3Containers;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LogReceiverAffectedMessageHandler()
        {
            // The finalizer path leaves the manager and IsActive untouched.
            this.Dispose(disposing: false);
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Clears every receiver held by the manager, not just ones this handler added.
                    _logReceiverManager.ClearLogReceivers();
                    this.IsActive = false;
                }
                _disposedValue = true;
            }
        }

        /// <inheritdoc/>
        public void Receive(RemoteEngineConnectionStatusChangedMessage message)
        {
            try
            {
                // Null means no engine is registered, and the message is ignored; more than one
                // engine makes Single throw, which the catch below logs.
                var connectionParameter = this.GetEngineConnectionParameter();
                if (connectionParameter is null)
                {
                    return;
                }
                var (uri, certificate) = connectionParameter.Value;
                if (message.Connected)
                {
                    // Subscribe or unsubscribe is chosen only by the message's Connected flag; the
                    // engine endpoint is looked up fresh each time.
                    _logReceiverManager.RequestLogReceiverSubscribe(uri, certificate);
                }
                else
                {
                    _logReceiverManager.RequestLogReceiverUnsubscribe(uri, certificate);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Log receiver error. [Exception: {ex}]", ex);
            }
        }

        /// <inheritdoc/>
        public void Receive(RuntimeHostChangedMessage message)
        {
            // Ignores the message when neither the URI nor the certificate changed.
            if (message.NewUri == message.OldUri && message.NewCertificate == message.OldCertificate)
            {
                return;
            }

            // Sent outside the try, so the refresh request goes out even if the receiver update
            // below fails.
            this.Messenger.Send(new UpdateConnectionParameterRequestMessage<IORiN3Data>(message.Id));

            try
            {
                // The old receiver is removed before the new one is created; a null URI on either
                // side skips that step, so a host gaining or losing its endpoint needs only one
                // call.
                if (!(message.OldUri is null))
                {
                    _logReceiverManager.RemoveLogReceiver(message.OldUri, message.OldCertificate);
                }
                if (!(message.NewUri is null))
                {
                    _logReceiverManager.CreateLogReceiver(message.NewUri, message.NewCertificate);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Log receiver error. [Exception: {ex}]", ex);
            }
        }

        /// <inheritdoc/>
        public void Receive(ChildrenInsertedMessage<IORiN3Data> message)
        {
            this.Messenger.Send(new UpdateConnectionParameterRequestMessage<IORiN3Data>(message.Id));
            try
            {
                // Resolved before clearing, so a lookup failure leaves the existing receivers in
                // place; on success the manager ends up holding only this engine's receiver.
                var connectionParameter = this.GetEngineConnectionParameter(message.Id);
                _logReceiverManager.ClearLogReceivers();
                _logReceiverManager.CreateLogReceiver(connectionParameter.Uri, connectionParameter.Certificate);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Log receiver error. [Exception: {ex}]", ex);
            }
        }

        /// <inheritdoc/>
        public void Receive(ObjectAttachedMessage<IORiN3RootObjectData> message)
        {
            this.Messenger.Send(new UpdateConnectionParameterRequestMessage<IORiN3RootObjectData>(message.Id));
            try
            {
                // Throws InvalidCastException when the runtime object is not a root object
                // container; the catch logs it and the manager is not called.
                var connectionParameter = this.GetProviderConnectionParameter(message.Id);
                _logReceiverManager.AttachLogReceiver(connectionParameter.Uri, connectionParameter.Certificate);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Log receiver error. [Exception: {ex}]", ex);
            }
        }

        /// <inheritdoc/>
        public void Receive(ObjectDetachedMessage<IORiN3RootObjectData> message)
        {
            this.Messenger.Send(new UpdateConnectionParameterRequestMessage<IORiN3RootObjectData>(message.Id));
            try
            {
                var connectionParameter = this.GetProviderConnectionParameter(message.Id);
                _logReceiverManager.DetachLogReceiver(connectionParameter.Uri, connectionParameter.Certificate);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Log receiver error. [Exception: {ex}]", ex);
            }
        }

        /// <inheritdoc/>
        public void Receive(ObjectDeletedMessage<IORiN3RootObjectData> message)
        {
            this.Messenger.Send(new UpdateConnectionParameterRequestMessage<IORiN3RootObjectData>(message.Id));
            try
            {
                var connectionParameter = this.GetProviderConnectionParameter(message.Id);
                // Deleting removes the receiver outright, while detaching only detaches it.
                _logReceiverManager.RemoveLogReceiver(connectionParameter.Uri, connectionParameter.Certificate);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Log receiver error. [Exception: {ex}]", ex);
            }
        }

        /// <summary>
        /// Get the parameters of the first registered ORiN3 engine
        /// </summary>
        /// <returns>ORiN3 engine connection destination</returns>
        private (Uri Uri, System.Security.Cryptography.X509Certificates.X509Certificate2? Certificate)? GetEngineConnectionParameter()
        {
            var orin3Objects = _projectsVault.GetORiN3Objects();
            // Checks for emptiness first so an empty project yields null instead of an exception
            // from Single.
            if (!orin3Objects.GetORiN3s().Any())
            {
                return null;
            }
            var orin3Data = orin3Objects.GetORiN3s().Single();

            return this.GetEngineConnectionParameter(orin3Data.Id);
        }

        /// <summary>
        /// Get the parameters of the selected ORiN3 engine
        /// </summary>
        /// <param name="id">ID of ORiN3 engine having the connection parameter</param>
        /// <returns>ORiN3 engine connection destination</returns>
        private (Uri Uri, System.Security.Cryptography.X509Certificates.X509Certificate2? Certificate) GetEngineConnectionParameter(IId<IORiN3Data> id)
        {
            var orin3Objects = _projectsVault.GetORiN3Objects();
            var orin3Data = orin3Objects.GetORiN3(id);
            var builder = new UriBuilder()
            {
                Scheme = orin3Data.Protocol == ProtocolType.Http ? Uri.UriSchemeHttp : Uri.UriSchemeHttps,
                Host = orin3Data.Host,
                Port = orin3Data.Port,
            };
            return (builder.Uri, orin3Data.Certificate);
        }

        /// <summary>
        /// Get ORiN3 provider connection parameter
        /// </summary>
        /// <param name="id">ID of the provider having the connection parameter</param>
        /// <returns>ORiN3 provider connection destination</returns>
        private (Uri Uri, System.Security.Cryptography.X509Certificates.X509Certificate2? Certificate) GetProviderConnectionParameter(IId<IORiN3RootObjectData> id)
        {
            var runtimeObject = _orin3Containers.GetORiN3RootObject(id);
            if (runtimeObject is IORiN3RootObjectContainer container)
            {
                var orin3RootObjectsVault = _projectsVault.GetORiN3Objects();
                var providerData = orin3RootObjectsVault.GetORiN3RootObject(id);
                // SingleOrDefault yields null with no engine and throws with more than one; with
                // no engine and no provider certificate, the returned certificate is null.
                var engineData = orin3RootObjectsVault.GetORiN3s().SingleOrDefault();
                // A provider uses its own certificate only when SpecifyCertificate is set;
                // otherwise it falls back to the engine's.
                var certificate = providerData.SpecifyCertificate ? providerData.Certificate : engineData?.Certificate;
                // The URI comes from the runtime container's LastAttachedUri, not from the stored
                // project settings.
                return (container.LastAttachedUri, certificate);
            }
            else
            {
                throw new InvalidCastException();
            }
        }
    }
}
