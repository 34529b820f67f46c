/*
 * Contract for detaching providers at a file system path.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Detaching providers.
/// </summary>
internal interface IDetachProviderAction
{
	/// <summary>
	/// The token defaults to none, so callers may leave it out.
	/// </summary>
	Task ExecuteAsync(string path, CancellationToken token = default);
}
