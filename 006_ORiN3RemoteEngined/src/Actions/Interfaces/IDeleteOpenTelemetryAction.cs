/*
 * Contract for removing one OpenTelemetry setting.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Delete OpenTelemetry settings.
/// </summary>
internal interface IDeleteOpenTelemetryAction
{
	/// <summary>
	/// The setting is chosen by its integer index, not by URI.
	/// </summary>
	Task ExecuteAsync(int index, CancellationToken cancellationToken);
}
