/*
 * Builds the program's action objects on request from one set of injected services. The
 * constructor stores the config-file managers and the file, key, provider, process, settings and
 * audit services. Each Create method passes the subset an action needs into a new instance.
 * Nothing is cached, so every call yields a fresh action. Settings are read from the options
 * monitor when an action is created, and the start action is composed from two other actions built
 * by this same factory.
 */
using System.IO.Abstractions;
using Microsoft.Extensions.Options;
using ORiN3.RemoteEngined.Actions;
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Loggers;
using ORiN3.RemoteEngined.Managers;
using ORiN3.RemoteEngined.Options;

namespace ORiN3.RemoteEngined.Factories
{
    internal class InternalActionFactory : IInternalActionFactory
    {
        /// <summary>
        /// These file managers are shared with every action built here, so actions that touch the
        /// same file go through the same manager instance.
        /// </summary>
        private ReConfigFileManager _reConfigFileManager;
        private AyConfigFileManager _ayConfigFileManager;
        private PlDataFileManager _plDataFileManager;
        private C2ConfigFileManager _c2ConfigFileManager;
        private RunningFileManager _runningFileManager;
        private ILocalFileSupplier _localFileSupplier;
        private IFileSystem _fileSystem;
        private IEncKeyManager _encKeyManager;
        private IProviderManagerFactory _providerManagerFactory;
        private IProviderInstallerFactory _providerInstallerFactory;
        private IRemoteEngineCoreManager _remoteEngineCoreManager;
        private IProviderProcessManager _providerProcessManager;
        /// <summary>
        /// The monitor is stored instead of a settings value. Each Create method that needs
        /// settings reads CurrentValue at that moment, so an action keeps the settings seen when it
        /// was built.
        /// </summary>
        private IOptionsMonitor<RemoteEnginedSettings> _remoteEnginedSettingsOption;
        private IAuditLogger _auditLogger;

        /// <summary>
        /// Only stores the arguments and checks none of them, so a missing dependency shows up only
        /// when an action that uses it runs.
        /// </summary>
        public InternalActionFactory(
            ReConfigFileManager reConfigFileManager,
            AyConfigFileManager ayConfigFileManager,
            PlDataFileManager plDataFileManager,
            C2ConfigFileManager c2ConfigFileManager,
            RunningFileManager runningFileManager,
            ILocalFileSupplier localFileSupplier,
            IFileSystem fileSystem,
            IEncKeyManager encKeyManager,
            IProviderManagerFactory providerManagerFactory,
            IProviderInstallerFactory providerInstallerFactory,
            IRemoteEngineCoreManager remoteEngineCoreManager,
            IProviderProcessManager providerProcessManager,
            IOptionsMonitor<RemoteEnginedSettings> remoteEnginedSettingsOption,
            IAuditLogger auditLogger
            )
        {
            _reConfigFileManager = reConfigFileManager;
            _ayConfigFileManager = ayConfigFileManager;
            _plDataFileManager = plDataFileManager;
            _c2ConfigFileManager = c2ConfigFileManager;
            _runningFileManager = runningFileManager;
            _localFileSupplier = localFileSupplier;
            _fileSystem = fileSystem;
            _encKeyManager = encKeyManager;
            _providerManagerFactory = providerManagerFactory;
            _providerInstallerFactory = providerInstallerFactory;
            _remoteEngineCoreManager = remoteEngineCoreManager;
            _providerProcessManager = providerProcessManager;
            _remoteEnginedSettingsOption = remoteEnginedSettingsOption;
            _auditLogger = auditLogger;
        }

        #region Provider Management

        /// <summary>
        /// Only this endpoint action also receives the Ay config manager. It shares the encryption
        /// key manager with the pfx add, pfx list, pfx lookup and manual-endpoint add actions,
        /// while their delete counterparts get no key manager.
        /// </summary>
        public IAddEndpointAction CreateAddEndpointAction()
        {
            return new AddEndpointAction(_reConfigFileManager, _ayConfigFileManager, _c2ConfigFileManager, _localFileSupplier, _fileSystem, _encKeyManager);
        }

        /// <summary>
        /// The OpenTelemetry actions, including listing and getting or setting the log level, touch
        /// only the Re config file manager.
        /// </summary>
        public IAddOpenTelemetryAction CreateAddOpenTelemetryAction()
        {
            return new AddOpenTelemetryAction(_reConfigFileManager);
        }

        public IAddProvidersPfxAction CreateAddProvidersPfxAction()
        {
            return new AddProvidersPfxAction(_reConfigFileManager,_c2ConfigFileManager, _localFileSupplier, _fileSystem, _encKeyManager);
        }

        /// <summary>
        /// Attach and detach receive the provider manager factory, not a manager. A ProviderManager
        /// is therefore built, with a fresh read of the Re config, whenever the action asks the
        /// factory for one.
        /// </summary>
        public IAttachProviderAction CreateAttachProviderAction()
        {
            return new AttachProviderAction(_providerManagerFactory, _fileSystem);
        }

        public IDeleteEndpointAction CreateDeleteEndpointAction()
        {
            return new DeleteEndpointAction(_reConfigFileManager, _c2ConfigFileManager, _localFileSupplier, _fileSystem);
        }

        public IDeleteOpenTelemetryAction CreateDeleteOpenTelemetryAction()
        {
            return new DeleteOpenTelemetryAction(_reConfigFileManager);
        }

        public IDeleteProvidersPfxAction CreateDeleteProvidersPfxAction()
        {
            return new DeleteProvidersPfxAction(_reConfigFileManager, _c2ConfigFileManager, _localFileSupplier, _fileSystem);
        }

        public IDetachProviderAction CreateDetachProviderAction()
        {
            return new DetachProviderAction(_providerManagerFactory, _fileSystem);
        }

        public IGetProvidersAction CreateGetProvidersAction()
        {
            return new GetProvidersAction(_providerManagerFactory);
        }

        /// <summary>
        /// Install and uninstall get the installer factory, which builds a new ProviderManager for
        /// each installer it creates.
        /// </summary>
        public IInstallProviderAction CreateInstallProviderAction()
        {
            return new InstallProviderAction(_providerInstallerFactory);
        }

        public IListEndpointAction CreateListEndpointAction()
        {
            return new ListEndpointAction(_reConfigFileManager);
        }

        public IListOpenTelemetryAction CreateListOpenTelemetryAction()
        {
            return new ListOpenTelemetryAction(_reConfigFileManager);
        }

        public IListProviderPfxAction CreateListProviderPfxAction()
        {
            return new ListProviderPfxAction(_reConfigFileManager, _c2ConfigFileManager, _localFileSupplier, _fileSystem, _encKeyManager);
        }

        public IListProviderPathAction CreateListProvidersPathAction()
        {
            return new ListProviderPathAction(_reConfigFileManager, _localFileSupplier);
        }

        public IGetOpenTelemetryLogLevelAction CreateGetOpenTelemetryLogLevelAction()
        {
            return new GetOpenTelemetryLogLevelAction(_reConfigFileManager);
        }

        public ISetOpenTelemetryLogLevelAction CreateSetOpenTelemetryLogLevelAction()
        {
            return new SetOpenTelemetryLogLevelAction(_reConfigFileManager);
        }

        /// <summary>
        /// Builds its own GetReConfigAction and GetPfxBinaryKeyPairsAction through this factory's
        /// methods and takes a settings snapshot, so these sub-actions are not shared with other
        /// callers.
        /// </summary>
        public IStartRemoteEngineCoreAction CreateStartRemoteEngineCoreAction()
        {
            return new StartRemoteEngineCoreAction(_fileSystem, _localFileSupplier, _remoteEngineCoreManager, CreateGetReConfigAction(), CreateGetPfxInfoManagerAction(), _runningFileManager, _remoteEnginedSettingsOption.CurrentValue);
        }

        public IStopRemoteEngineCoreAction CreateStopRemoteEngineCoreAction()
        {
            // Uses the same core manager and running file manager instances as the start action.
            return new StopRemoteEngineCoreAction(_remoteEngineCoreManager, _remoteEnginedSettingsOption.CurrentValue, _runningFileManager);
        }

        public IUninstallProviderAction CreateUninstallProviderAction()
        {
            return new UninstallProviderAction(_providerInstallerFactory);
        }
        #endregion

        #region Configration 

        /// <summary>
        /// Also called by CreateStartRemoteEngineCoreAction to build the start action's config
        /// reader.
        /// </summary>
        public IGetReConfigAction CreateGetReConfigAction()
        {
            return new GetReConfigAction(_reConfigFileManager);
        }

        public IGetAyConfigAction CreateGetAyConfigAction()
        {
            return new GetAyConfigAction(_ayConfigFileManager);
        }

        /// <summary>
        /// Used by the start action. It combines the local file supplier, the file system, the
        /// encryption key manager and the C2 config manager.
        /// </summary>
        public IGetPfxBinaryKeyPairsAction CreateGetPfxInfoManagerAction()
        {
            return new GetPfxBinaryKeyPairsAction(_localFileSupplier, _fileSystem, _encKeyManager, _c2ConfigFileManager);
        }

        #endregion

        #region RemoteEngineCore Manager

        /// <summary>
        /// The status action combines the core manager with the Re config file manager.
        /// </summary>
        public IGetRemoteEngineCoreStatusAction CreateGetRemoteEngineCoreStatusAction()
        {
            return new GetRemoteEngineCoreStatusAction(_remoteEngineCoreManager, _reConfigFileManager);
        }

        /// <summary>
        /// Listing provider processes and sending license info are the only actions here that get
        /// the provider process manager.
        /// </summary>
        public IListProviderProcessAction CreateListProviderProcessAction()
        {
            return new ListProviderProcessAction(_providerProcessManager);
        }

        public IReadRunningFileAction CreateReadRunningFileAction()
        {
            return new ReadRunningFileAction(_runningFileManager);
        }

        /// <summary>
        /// Manual endpoints mirror the regular endpoint actions but never receive the Ay config
        /// manager.
        /// </summary>
        public IAddManualEndpointAction CreateAddManualEndpointAction()
        {
            return new AddManualEndpointAction(_reConfigFileManager, _c2ConfigFileManager, _localFileSupplier, _fileSystem, _encKeyManager);
        }

        public IDeleteManualEndpointAction CreateDeleteManualEndpointAction()
        {
            return new DeleteManualEndpointAction(_reConfigFileManager, _c2ConfigFileManager, _localFileSupplier, _fileSystem);
        }

        public IListManualEndpointAction CreateListManualEndpointAction()
        {
            return new ListManualEndpointAction(_reConfigFileManager);
        }

        #endregion

        #region Auth
        /// <summary>
        /// Password and authority actions work through the Ay config file manager. Setting and
        /// adding authorities also get a settings snapshot.
        /// </summary>
        public IChangePasswordAction CreateChangePasswordAction()
        {
            return new ChangePasswordAction(_ayConfigFileManager);
        }

        public ICheckPasswordAction CreateCheckPasswordAction()
        {
            return new CheckPasswordAction(_ayConfigFileManager);
        }

        /// <summary>
        /// Key checks go to the remote engine core manager, not to the Ay config file.
        /// </summary>
        public ICheckKeyAction CreateCheckKeyAction()
        {
            return new CheckKeyAction(_remoteEngineCoreManager);
        }

        public ISetAuthoritiesAction CreateSetAuthoritiesAction()
        {
            return new SetAuthoritiesAction(_ayConfigFileManager, _remoteEnginedSettingsOption.CurrentValue);
        }

        /// <summary>
        /// Needs no injected service.
        /// </summary>
        public ICreateMachineIdAction CreateCreateMachineIdAction()
        {
            return new CreateMachineIdAction();
        }

        public IGetPlDataAction CreateGetPlDataAction()
        {
            return new GetPlDataAction(_plDataFileManager);
        }

        /// <summary>
        /// License actions share the Pl data manager and the audit logger. Activate and send also
        /// take a settings snapshot at creation.
        /// </summary>
        public IActivateLicenseAction CreateActivationLicenseAction()
        {
            return new ActivateLicenseAction(_plDataFileManager, _remoteEnginedSettingsOption.CurrentValue, _auditLogger);
        }

        public IDeactivateLicenseAction CreateDeactivateLicenseAction()
        {
            return new DeactivateLicenseAction(_plDataFileManager, _auditLogger);
        }

        public IDeleteLicenseAction CreateDeleteLicenseAction()
        {
            return new DeleteLicenseAction(_plDataFileManager, _auditLogger);
        }

        public IAddAuthorityAction CreateAddAuthorityAction()
        {
            return new AddAuthorityAction(_ayConfigFileManager, _remoteEnginedSettingsOption.CurrentValue);
        }

        public IUpdateAuthorityAction CreateUpdateAuthorityAction()
        {
            return new UpdateAuthorityAction(_ayConfigFileManager);
        }

        public IDeleteAuthorityAction CreateDeleteAuthorityAction()
        {
            return new DeleteAuthorityAction(_ayConfigFileManager);
        }

        /// <summary>
        /// Reset receives only the local file supplier and the file system.
        /// </summary>
        public IResetAction CreateResetAction()
        {
            return new ResetAction(_localFileSupplier, _fileSystem);
        }

        public ISendLicenseInfoAction CreateSendLicenseInfoAction()
        {
            return new SendLicenseInfoAction(_plDataFileManager, _providerProcessManager, _remoteEnginedSettingsOption.CurrentValue, _auditLogger);
        }
        #endregion
    }
}
