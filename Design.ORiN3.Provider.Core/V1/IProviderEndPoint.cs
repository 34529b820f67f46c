namespace Design.ORiN3.Provider.Core.V1
{
    /// <summary>
    /// One endpoint a started provider listens on, as it reports it back to the engine.
    /// </summary>
    public interface IProviderEndPoint
    {
        int Index { get; }

        string Uri { get; }

        int ProtocolType { get; }
    }
}
