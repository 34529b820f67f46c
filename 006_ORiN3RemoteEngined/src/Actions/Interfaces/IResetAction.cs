using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;
/// <summary>
/// Reset the configuration
/// </summary>
internal interface IResetAction
{
	/// <summary>
	/// Resets the configuration; a key must be supplied.
	/// </summary>
	Task ExecuteAsync(string key, CancellationToken token);
}
