using ORiN3.RemoteEngined.Data;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Lists remote engine manual endpoints.
/// </summary>
internal interface IListManualEndpointAction
{
	/// <summary>
	/// Returns only the manual endpoints, not the regular endpoint list.
	/// </summary>
	Task<IEnumerable<EndpointData>> ExecuteAsync(CancellationToken cancellation);
}
