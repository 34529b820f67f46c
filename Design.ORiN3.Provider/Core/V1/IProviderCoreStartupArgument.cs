using System.Collections.Generic;
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace Design.ORiN3.Provider.Core.V1
{
    /// <summary>
    /// What the remote engine hands a provider process when it starts it (as JSON): the endpoints to listen on, the
    /// start-up handshake, the pipe that answers with the provider's information, the log level and telemetry.
    /// </summary>
    public interface IProviderCoreStartupArgument
    {
        string UserDefinedId { get; }

        bool ThreadSafeMode { get; }

        IProviderCoreStartupArgumentEndpointInfo[] Endpoints { get; }

        IStartupHandshakeInformation StartupHandshakeInformation { get; }

        string PipeName { get; }

        ORiN3LogLevel LogLevel { get; }

        ITelemetryInformation TelemetryInformation { get; }

        string ConfigFile { get; }

        IDictionary<string, string> Extension { get; }
    }
}
