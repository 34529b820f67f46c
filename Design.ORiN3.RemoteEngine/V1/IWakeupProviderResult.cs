using System;

namespace Design.ORiN3.RemoteEngine.V1
{
    /// <summary>
    /// The outcome of waking a provider: the id of its process and the endpoints it listens on.
    /// </summary>
    public interface IWakeupProviderResult
    {
        Guid Id { get; }

        IProviderInformationCore ProviderInformation { get; }
    }
}
