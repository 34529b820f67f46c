/*
 * Immutable record that pairs a Guid Id with provider information as the result of a provider
 * wakeup.
 */
using Design.ORiN3.RemoteEngine.V1;

namespace ORiN3.RemoteEngine.Core.ProviderLaunch;

internal record WakeupProviderResult(
    Guid Id,
    IProviderInformationCore ProviderInformation) : IWakeupProviderResult;
