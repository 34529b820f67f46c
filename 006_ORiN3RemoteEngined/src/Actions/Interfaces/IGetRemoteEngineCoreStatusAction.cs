using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets the status of the remote engine core.
/// </summary>
internal interface IGetRemoteEngineCoreStatusAction
{
	/// <summary>
	/// Reports the current state of the core process.
	/// </summary>
	Task<RemoteEngineCoreStatusInfo> ExecuteAsync(CancellationToken token);
}
