namespace Design.ORiN3.RemoteEngine.V1
{
    /// <summary>
    /// An endpoint a provider is asked to listen on when it is woken up.
    /// </summary>
    public interface IProviderEndpoint
    {
        int ProtocolType { get; }

        string Host { get; }

        int Port { get; }

        byte[] Reserved { get; }
    }
}
