/*
 * Produces ProviderInstaller instances for provider install and uninstall work. It holds the
 * logging, file, process, script, package-validation and .NET environment services passed in once.
 * On each request it first obtains a fresh ProviderManager from the provider manager factory, then
 * hands that manager together with the stored services to a new installer.
 */
using System.IO.Abstractions;
using ORiN3.RemoteEngined.DotNetInformation;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Factories
{
    internal class ProviderInstallerFactory : IProviderInstallerFactory
    {
        private IProviderManagerFactory _providerManagerFactory;
        private readonly IProviderProcessManager _providerProcessManager;
        private readonly ILoggerFactory _loggerFactory;
        private ILocalFileSupplier _localFileSupplier;
        private IFileSystem _fileSystem;
        private IInstallScriptRunner _installScriptRunner;
        /// <summary>
        /// The package validator factory and the framework version checker and parser come from the
        /// Galvolix.CommonUtilities.Packaging library and are forwarded to each installer as given.
        /// </summary>
        private Galvolix.CommonUtilities.Packaging.IPackageValidatorFactory _packageValidatorFactory;
        private IDotNetEnvironmentHelper _dotNetEnvironment;
        private Galvolix.CommonUtilities.Packaging.IFrameworkVersionCompatibilityChecker _frameworkVersionCompatibilityChecker;
        private Galvolix.CommonUtilities.Packaging.IFrameworkVersionParser _frameworkVersionParser;

        public ProviderInstallerFactory(
            IProviderManagerFactory providerManagerFactory,
            IProviderProcessManager providerProcessManager,
            ILoggerFactory loggerFactory,
            ILocalFileSupplier localFileSupplier,
            IFileSystem fileSystem,
            IInstallScriptRunner installScriptRunner,
            Galvolix.CommonUtilities.Packaging.IPackageValidatorFactory packageValidatorFactory,
            IDotNetEnvironmentHelper dotNetEnvironment,
            Galvolix.CommonUtilities.Packaging.IFrameworkVersionCompatibilityChecker frameworkVersionCompatibilityChecker,
            Galvolix.CommonUtilities.Packaging.IFrameworkVersionParser frameworkVersionParser)
        {
            _providerManagerFactory = providerManagerFactory;
            _providerProcessManager = providerProcessManager;
            _loggerFactory = loggerFactory;
            _localFileSupplier = localFileSupplier;
            _fileSystem = fileSystem;
            _installScriptRunner = installScriptRunner;
            _packageValidatorFactory = packageValidatorFactory;
            _dotNetEnvironment = dotNetEnvironment;
            _frameworkVersionCompatibilityChecker = frameworkVersionCompatibilityChecker;
            _frameworkVersionParser = frameworkVersionParser;
        }

        /// <summary>
        /// The token only governs creating the manager. Because a new manager is built on every
        /// call, the installer works with the Re config as read during this call, and it gets its
        /// own logger.
        /// </summary>
        public async Task<ProviderInstaller> CreateProviderInstallerAsync(CancellationToken token)
        {
            var providerManager = await _providerManagerFactory.CreateProviderManagerAsync(token).ConfigureAwait(false);

            return new ProviderInstaller(
                _loggerFactory.CreateLogger<ProviderInstaller>(),
                _localFileSupplier,
                _fileSystem,
                _providerProcessManager,
                providerManager,
                _installScriptRunner,
                _packageValidatorFactory,
                _dotNetEnvironment,
                _frameworkVersionCompatibilityChecker,
                _frameworkVersionParser);
        }
    }
}
