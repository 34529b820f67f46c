using System.Collections.Generic;
using System.Threading;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Stops the remote engine core process.
/// </summary>
internal interface IStopRemoteEngineCoreAction
{
	/// <summary>
	/// By default the running file is also removed when the core stops.
	/// </summary>
	IAsyncEnumerable<string> ExecuteAsync(bool removeRunning = true, CancellationToken cancellationToken = default);
}
