/*
 * Contract for changing the OpenTelemetry log level.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Sets OpenTelemetry log level.
/// </summary>
internal interface ISetOpenTelemetryLogLevelAction
{
	/// <summary>
	/// Takes a Microsoft.Extensions.Logging LogLevel, the same type that the get action returns.
	/// </summary>
	Task ExecuteAsync(LogLevel logLevel, CancellationToken cancellationToken);
}
