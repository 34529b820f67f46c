namespace ORiN3.RemoteEngine.Core.Authority;

/// <summary>
/// Mismatch and NotSet are returned, not thrown; only other outcomes raise RemoteEngineException.
/// </summary>
internal interface IPasswordChecker
{
    /// <param name="password"></param>
    /// <param name="noLog"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="ORiN3.RemoteEngine.Exceptions.RemoteEngineException"></exception>
    Task<CheckPasswordResultType> CheckPasswordAsync(string password, bool noLog, CancellationToken cancellationToken);
}
