using System.Collections.Generic;
using System.Threading;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Starts the remote engine core process.
/// </summary>
internal interface IStartRemoteEngineCoreAction
{
	/// <summary>
	/// Streams progress messages while the core process starts.
	/// </summary>
	IAsyncEnumerable<string> ExecuteAsync(CancellationToken cancellationToken = default);
}
