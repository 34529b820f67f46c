/*
 * Contract for listing the remote engine endpoints as EndpointData items.
 */
using ORiN3.RemoteEngined.Data;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Lists remote engine endpoints.
/// </summary>
internal interface IListEndpointAction
{
	/// <summary>
	/// The result type is IEnumerable, so callers should not assume it is already a list.
	/// </summary>
	Task<IEnumerable<EndpointData>> ExecuteAsync(CancellationToken cancellation);
}
