namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// Information about a running provider.
    /// </summary>
    public interface IRootObjectInformation
    {
        /// <summary>The provider's configuration (the content of its .orin3providerconfig).</summary>
        string ORiN3ProviderConfig { get; }

        /// <summary>Number of clients connected to the provider.</summary>
        int ConnectionCount { get; }
    }
}
