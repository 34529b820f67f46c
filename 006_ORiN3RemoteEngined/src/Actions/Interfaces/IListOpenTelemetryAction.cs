/*
 * Contract for listing the stored OpenTelemetry settings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets OpenTelemetry settings.
/// </summary>
internal interface IListOpenTelemetryAction
{
	/// <summary>
	/// Each item is an OpenTelemetryEndPointData; the list positions are integer positions, like
	/// the index that the delete action takes.
	/// </summary>
	Task<IEnumerable<OpenTelemetryEndPointData>> ExecuteAsync(CancellationToken cancellationToken);
}
