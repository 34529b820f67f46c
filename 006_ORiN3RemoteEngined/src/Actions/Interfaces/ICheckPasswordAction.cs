using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Check password of the configuration file
/// </summary>
internal interface ICheckPasswordAction
{
	/// <summary>
	/// Checks the given password against the configuration file.
	/// </summary>
	Task ExecuteAsync(string password, CancellationToken cancellationToken);
}
