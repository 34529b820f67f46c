namespace Design.ORiN3.Provider.Core.V1
{
    /// <summary>
    /// The start-up handshake between the remote engine and a provider: the provider signals the first event when it
    /// has started and waits for the engine to signal the second.
    /// </summary>
    public interface IStartupHandshakeInformation
    {
        bool EnableHandshake { get; }

        string StartupFinishedEventName { get; }

        string StartupFinishedResponseEventName { get; }
    }
}
