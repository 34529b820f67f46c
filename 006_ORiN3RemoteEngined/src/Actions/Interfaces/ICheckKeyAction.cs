using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Check remote engine key.
/// </summary>
internal interface ICheckKeyAction
{
	/// <summary>
	/// Checks the remote engine key supplied by a caller.
	/// </summary>
	Task ExecuteAsync(string key, CancellationToken cancellationToken);
}
