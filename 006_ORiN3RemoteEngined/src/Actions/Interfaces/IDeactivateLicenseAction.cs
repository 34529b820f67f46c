/*
 * Contract for deactivating a license chosen by its license ID string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Deactivate the license
/// </summary>
internal interface IDeactivateLicenseAction
{
	/// <summary>
	/// The returned task yields a string once deactivation completes.
	/// </summary>
	Task<string> ExecuteAsync(string licenseId, CancellationToken token);
}
