namespace ORiN3.RemoteEngine.Core.ProviderTerminate;

/// <summary>
/// Providerを終了する
/// </summary>
internal interface IProviderTerminator
{
    /// <summary>
    /// Providerを終了する
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="ORiN3.RemoteEngine.Exceptions.RemoteEngineException"></exception>
    Task TerminateAsync(Guid id, CancellationToken cancellationToken = default);
}
