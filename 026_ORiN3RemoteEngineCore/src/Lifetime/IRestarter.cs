/*
 * Contract for asynchronously requesting a restart, taking a cancellation token.
 */
namespace ORiN3.RemoteEngine.Core.Lifetime;

internal interface IRestarter
{
    Task RequestRestartAsync(CancellationToken token);
}
