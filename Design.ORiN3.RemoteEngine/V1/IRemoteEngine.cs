using Design.ORiN3.Provider.Core.V1.Telemetry;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.RemoteEngine.V1
{
    /// <summary>
    /// A connection to a remote engine: starts and stops providers and reports the engine's status.
    /// Disposing it closes the connection.
    /// </summary>
    public interface IRemoteEngine : IDisposable
    {
        /// <summary>
        /// Starts the provider of the given id and version and returns its process id and endpoints.
        /// </summary>
        Task<IWakeupProviderResult> WakeupProviderAsync(string id, string version, bool threadSafeMode, IProviderEndpoint[] endpoints, ORiN3LogLevel logLevel, ITelemetryOption telemetryOption, IDictionary<string, string> extension, CancellationToken token = default);

        /// <summary>
        /// Stops the provider process of the given id (the id WakeupProviderAsync returned).
        /// </summary>
        Task TerminateProviderAsync(Guid id, CancellationToken token = default);

        Task<IRemoteEngineStatus> GetStatusAsync(CancellationToken token = default);
    }
}
