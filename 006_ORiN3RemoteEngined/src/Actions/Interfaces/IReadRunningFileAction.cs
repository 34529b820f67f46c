using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Reads the running file.
/// </summary>
internal interface IReadRunningFileAction
{
	/// <summary>
	/// Reads the data the running core leaves in the running file.
	/// </summary>
	Task<RemoteEngineRunningData> ExecuteAsync(CancellationToken cancellationToken = default);
}
