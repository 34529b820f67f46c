/*
 * Contract for attaching providers found at a file system path.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Attaching providers.
/// </summary>
internal interface IAttachProviderAction
{
	/// <summary>
	/// Cancellation is optional; the token defaults to none.
	/// </summary>
	Task ExecuteAsync(string path, CancellationToken cancellationToken = default);
}
