using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Change password of the configuration file
/// </summary>
internal interface IChangePasswordAction
{
	/// <summary>
	/// Replaces the password that protects the configuration file.
	/// </summary>
	Task ExecuteAsync(string password, CancellationToken cancellationToken);
}
