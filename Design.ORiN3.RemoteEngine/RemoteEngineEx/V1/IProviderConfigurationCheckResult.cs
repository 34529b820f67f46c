namespace Design.ORiN3.RemoteEngineEx.V1
{
    /// <summary>
    /// The result of checking a provider configuration; the code is a RemoteEngineResultCode value.
    /// </summary>
    public interface IProviderConfigurationCheckResult
    {
        int RemoteEngineResultCode { get; }

        string? Message { get; }
    }
}
