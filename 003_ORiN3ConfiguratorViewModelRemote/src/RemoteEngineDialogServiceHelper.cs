/*
 * Fetches the data the remote-engine dialogs need by running a remote-engine call while a busy
 * dialog is shown. Each public getter creates an empty result object and passes a lambda that
 * fills it from the client to CallRemoteEngineProcedure. It then returns the busy dialog's result
 * together with that object. The object is returned even when the call failed, so callers must
 * check the dialog result before trusting the data, which may be empty or only partly filled.
 */
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Logging;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.ViewModel.RemoteEngineService;
using Design.ORiN3.RemoteEngineEx.V1;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Properties;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using ORiN3.Provider.Config;
using Prism.Services.Dialogs;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService
{
    internal class RemoteEngineDialogServiceHelper : IRemoteEngineDialogServiceHelper
    {
        private readonly IRemoteEngineGetter _remoteEngineClientProvider;
        private readonly ILogger<RemoteEngineDialogServiceHelper> _logger;
        private readonly ILoggingServiceFactory _loggingServiceFactory;
        private readonly IProjectsVault _projectsVault;
        private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;

        public RemoteEngineDialogServiceHelper(IRemoteEngineGetter remoteEngineClientProvider,
            ILogger<RemoteEngineDialogServiceHelper> logger,
            ILoggingServiceFactory loggingServiceFactory,
            IProjectsVault projectsVault,
            IORiN3ConfiguratorBusyDialogService busyDialogService)
        {
            _remoteEngineClientProvider = remoteEngineClientProvider;
            _logger = logger;
            _loggingServiceFactory = loggingServiceFactory;
            _projectsVault = projectsVault;
            _busyDialogService = busyDialogService;
        }

        /// <summary>
        /// Collects host and OS details for the system-log dialog. Windows event log names are
        /// gathered only when the host runs Windows.
        /// </summary>
        public (Prism.Services.Dialogs.IDialogResult, SystemLogDialogParameters) GetSystemLogInformation()
        {
            var parameters = new SystemLogDialogParameters();
            var dialogResult = CallRemoteEngineProcedure(async (client, cancellationToken) =>
            {
                var status = await client.GetStatusAsync(cancellationToken).ConfigureAwait(false);
                // Any platform other than Windows or Linux throws NotSupportedException. When an
                // OS description is present it is appended in parentheses, for example " (SomeOS
                // 1.0)".
                if (status.OSPlatform != OSPlatform.Windows && status.OSPlatform != OSPlatform.Linux)
                {
                    throw new NotSupportedException(Resources.MessageNotSupportedOS + (string.IsNullOrEmpty(status.OSDescription) ? string.Empty : $" ({status.OSDescription})"));
                }
                // Single throws unless the project holds exactly one ORiN3 entry, so the host, URI
                // and certificate all come from that one entry.
                var data = _projectsVault.GetORiN3Objects().GetORiN3s().Single();
                parameters.HostName = data.Host;
                parameters.OSPlatform = status.OSPlatform;
                parameters.OSDescription = status.OSDescription;
                if (status.OSPlatform == OSPlatform.Windows)
                {
                    // The log service is built from the entry's URI and certificate, not from the
                    // client already open in this call.
                    var service = _loggingServiceFactory.CreateSystemLogService(data.Uri, data.Certificate);
                    var names = await service.EnumerateWindowsEventLogNamesAsync(cancellationToken).ConfigureAwait(false);
                    parameters.WindowsEventLogNames = names;
                }
            });
            return (dialogResult, parameters);
        }

        /// <summary>
        /// Parses each provider's config data as the engine streams it. A config that fails to read
        /// is logged and skipped, so the list can hold fewer entries than the engine reported.
        /// </summary>
        public (Prism.Services.Dialogs.IDialogResult, List<ORiN3ProviderConfig>) GetProviderConfigs()
        {
            var configs = new List<ORiN3ProviderConfig>();
            var dialogResult = CallRemoteEngineProcedure(async (client, cancellationToken) =>
            {
                await foreach (var result in client.GetAvailableProvidersAsync(cancellationToken: cancellationToken).ConfigureAwait(false))
                {
                    try
                    {
                        var config = await ORiN3ProviderConfigReader.ReadAsync(result.ProviderConfigData, cancellationToken: cancellationToken).ConfigureAwait(false);
                        configs.Add(config);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, ex.Message);
                    }
                }
            });
            return (dialogResult, configs);
        }
        public (Prism.Services.Dialogs.IDialogResult, List<IProviderProcessInformation>) GetProviderProcesses()
        {
            var processes = new List<IProviderProcessInformation>();
            var dialogResult = CallRemoteEngineProcedure(async (client, cancellationToken) =>
            {
                // Processes are appended in stream order. If the stream fails partway, the list
                // keeps the ones already received.
                await foreach (var process in client.ListProviderProcessAsync(string.Empty, cancellationToken).ConfigureAwait(false))
                {
                    processes.Add(process);
                }
            });
            return (dialogResult, processes);
        }

        /// <summary>
        /// The local function lets the busy dialog supply the cancellation token. It also means the
        /// client is acquired inside the busy period rather than before it.
        /// </summary>
        public Prism.Services.Dialogs.IDialogResult CallRemoteEngineProcedure(Func<IRemoteEngineEx, CancellationToken, Task> procedure)
        {
            async Task action(CancellationToken cancellationToken)
            {
                // A new client is obtained for every call, and the using declaration disposes it
                // once the procedure finishes or throws.
                using var client = await _remoteEngineClientProvider.GetAsync(cancellationToken).ConfigureAwait(false);
                await procedure.Invoke(client, cancellationToken).ConfigureAwait(false);
            }
            // The busy dialog's result is what callers compare against OK and Abort.
            return _busyDialogService.Show(action);
        }
    }
}
