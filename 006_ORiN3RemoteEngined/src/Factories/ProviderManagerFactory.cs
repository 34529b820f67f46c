/*
 * Builds a ProviderManager from the current Re config. It makes sure the config file exists, reads
 * it, wraps the data in RemoteEngineConfigs, and passes both the data and the file manager to a
 * new manager.
 */
using System.IO.Abstractions;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Factories
{
    internal class ProviderManagerFactory : IProviderManagerFactory
    {
        private readonly ReConfigFileManager _reConfigFileManager;
        private readonly ILocalFileSupplier _localFileSupplier;
        private readonly IFileSystem _fileSystem;
        private readonly ILoggerFactory _loggerFactory;

        public ProviderManagerFactory(ReConfigFileManager reConfigFileManager, ILocalFileSupplier localFileSupplier, IFileSystem fileSystem, ILoggerFactory loggerFactory)
        {
            _reConfigFileManager = reConfigFileManager;
            _localFileSupplier = localFileSupplier;
            _fileSystem = fileSystem;
            _loggerFactory = loggerFactory;
        }

        public async Task<ProviderManager> CreateProviderManagerAsync(CancellationToken token)
        {
            // Creating the file first means the read below finds a config file even on a first run
            // where none existed yet.
            await _reConfigFileManager.CreateIfNotExistsAsync(token).ConfigureAwait(false);

            var remoteEngineConfigData = await _reConfigFileManager.ReadAsync(token).ConfigureAwait(false);
            var remoteEngineConfigs = new RemoteEngineConfigs()
            {
                RemoteEngineConfigData = remoteEngineConfigData
            };

            // Each call reads the file again, so managers made at different times can hold
            // different config data.
            return new ProviderManager(_loggerFactory.CreateLogger<ProviderManager>(), _localFileSupplier, _fileSystem, remoteEngineConfigs, _reConfigFileManager);
        }
    }
}
