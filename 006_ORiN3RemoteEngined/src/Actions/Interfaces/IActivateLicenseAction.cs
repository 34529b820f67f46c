/*
 * Contract for activating a license from an activation key string, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;
internal interface IActivateLicenseAction
{
	Task ExecuteAsync(string activationKey, CancellationToken token);
}
