/*
 * Contract for reading the current OpenTelemetry log level.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets OpenTelemetry log level.
/// </summary>
internal interface IGetOpenTelemetryLogLevelAction
{
	/// <summary>
	/// The level comes back as a Microsoft.Extensions.Logging LogLevel value, so it can be compared
	/// with ordinary logger levels.
	/// </summary>
	Task<LogLevel> ExecuteAsync(CancellationToken cancellationToken);
}
