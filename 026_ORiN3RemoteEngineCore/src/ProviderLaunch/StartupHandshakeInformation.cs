/*
 * Immutable record that holds whether the startup handshake is enabled and the names of its two
 * events.
 */
using Design.ORiN3.Provider.Core.V1;

namespace ORiN3.RemoteEngine.Core.ProviderLaunch;

internal record StartupHandshakeInformation(
    bool EnableHandshake,
    string StartupFinishedEventName,
    string StartupFinishedResponseEventName) : IStartupHandshakeInformation;
