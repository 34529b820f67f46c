namespace Design.ORiN3.Provider.Core.V1
{
    /// <summary>
    /// One endpoint a provider is asked to listen on; protocol types 1 and 2 are secure (https) and use the PFX.
    /// </summary>
    public interface IProviderCoreStartupArgumentEndpointInfo
    {
        int ProtocolType { get; }

        string Host { get; }

        int Port { get; }

        byte[] Pfx { get; }

        string PfxPassword { get; }

        bool ClientAuthenticationEnabled { get; }

        byte[] Reserved { get; }
    }
}
