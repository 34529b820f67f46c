/*
 * Builds LogReceiverAffectedMessageHandler instances from dependencies captured once at
 * construction. Each Create call returns a new handler that shares the same messenger, vaults,
 * containers and log receiver manager with every other handler it made, and gets its own typed
 * logger from the logger factory.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Microsoft.Extensions.Logging;

namespace ORiN3.Configurator.Model.ConfiguratorLog
{
    public class LogReceiverAffectedMessageHandlerFactory : ILogReceiverAffectedMessageHandlerFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IMessenger _messenger;
        private readonly IAppStateVault _appStateVault;
        private readonly ILogReceiverManager _logReceiverManager;
        private readonly IProjectsVault _projectsVault;
        private readonly IORiN3Containers _orin3Containers;

        public LogReceiverAffectedMessageHandlerFactory(ILoggerFactory loggerFactory, IMessenger messenger, IAppStateVault appStateVault, ILogReceiverManager logReceiverManager, IProjectsVault projectsVault, IORiN3Containers orin3Containers)
        {
            _loggerFactory = loggerFactory;
            _messenger = messenger;
            _appStateVault = appStateVault;
            _logReceiverManager = logReceiverManager;
            _projectsVault = projectsVault;
            _orin3Containers =orin3Containers;
        }

        /// <summary>
        /// Each new handler reapplies the log panel max count to the shared manager in its
        /// constructor, and disposing any one of them clears the receivers for all.
        /// </summary>
        public ILogReceiverAffectedMessageHandler Create()
        {
            return new LogReceiverAffectedMessageHandler(
                _loggerFactory.CreateLogger<LogReceiverAffectedMessageHandler>(),
                _messenger,
                _appStateVault,
                _logReceiverManager,
                _projectsVault,
                _orin3Containers
                );
        }
    }
}
