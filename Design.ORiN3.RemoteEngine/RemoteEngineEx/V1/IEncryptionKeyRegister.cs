namespace Design.ORiN3.RemoteEngineEx.V1
{
    /// <summary>
    /// Implemented by a plug-in that supplies the key the engine encrypts its output settings with.
    /// </summary>
    public interface IEncryptionKeyRegister
    {
        string Key { get; }
    }
}
