/*
 * Immutable records carry the startup settings given to a provider core through its interfaces,
 * with each network endpoint held as its own record in the Endpoints array.
 */
using Design.ORiN3.Provider.Core.V1;
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.RemoteEngine.Core.ProviderLaunch;

/// <summary>
/// Record equality compares Endpoints and Extension by reference, not by their contents.
/// </summary>
internal record ProviderCoreStartupArgument(
    string UserDefinedId,
    bool ThreadSafeMode,
    IProviderCoreStartupArgumentEndpointInfo[] Endpoints,
    IStartupHandshakeInformation StartupHandshakeInformation,
    string PipeName,
    ORiN3LogLevel LogLevel,
    ITelemetryInformation TelemetryInformation,
    string ConfigFile,
    IDictionary<string, string> Extension
) : IProviderCoreStartupArgument;

/// <summary>
/// Pfx and Reserved are arrays, so equality and hashing of this record use their references.
/// </summary>
internal record ProviderCoreStartupArgumentEndpointInfo(
    int ProtocolType,
    string Host,
    int Port,
    byte[] Pfx,
    string PfxPassword,
    bool ClientAuthenticationEnabled,
    byte[] Reserved
) : IProviderCoreStartupArgumentEndpointInfo;
