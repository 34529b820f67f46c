/*
 * Contract for streaming providers' PFX entries.
 */
using ORiN3.RemoteEngined.Data;
using System.Collections.Generic;
using System.Threading;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Lists providers' pfx.
/// </summary>
internal interface IListProviderPfxAction
{
	/// <summary>
	/// Returns IAsyncEnumerable rather than a Task, so callers read results with await foreach as
	/// they arrive.
	/// </summary>
	IAsyncEnumerable<ListProviderPfxResult> ExecuteAsync(CancellationToken cancellationToken);
}
