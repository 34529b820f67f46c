namespace ORiN3.RemoteEngine.Core.Authority;

/// <summary>
/// PasswordChanger turns gRPC failures and non-success results into RemoteEngineException.
/// </summary>
public interface IPasswordChanger
{
    /// <param name="currentPassword"></param>
    /// <param name="newPassword"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="ORiN3.RemoteEngine.Exceptions.RemoteEngineException"></exception>
    Task ChangePasswordAsync(string currentPassword, string newPassword, CancellationToken cancellationToken);
}
