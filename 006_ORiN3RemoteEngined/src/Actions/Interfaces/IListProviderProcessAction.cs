/*
 * Contract for listing provider processes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Lists the providers processes.
/// </summary>
internal interface IListProviderProcessAction
{
	/// <summary>
	/// The name filter string narrows the result; results come back as a read-only collection of
	/// IProviderProcessInfo.
	/// </summary>
	Task<IReadOnlyCollection<IProviderProcessInfo>> ExecuteAsync(string nameFilter, CancellationToken token);
}
