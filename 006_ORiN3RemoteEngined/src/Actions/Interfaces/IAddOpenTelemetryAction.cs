/*
 * Contract for adding one OpenTelemetry export setting, made of a target URI and options.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Add OpenTelemetry settings.
/// </summary>
internal interface IAddOpenTelemetryAction
{
	/// <summary>
	/// The metrics, log and trace flags are separate booleans; proxy, proxyUri and protocol are
	/// passed as plain strings.
	/// </summary>
	Task ExecuteAsync(
		string uri, bool metrics, bool log, bool trace, string proxy, string proxyUri, string protocol, CancellationToken cancellationToken);
}
