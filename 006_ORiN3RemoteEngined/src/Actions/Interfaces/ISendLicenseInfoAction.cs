/*
 * Contract for sending license information.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;
/// <summary>
/// Send license information
/// </summary>
internal interface ISendLicenseInfoAction
{
	/// <summary>
	/// The caller supplies the HttpClient and the remote engine's start time as a DateTimeOffset.
	/// </summary>
	Task ExecuteAsync(HttpClient httpClient, DateTimeOffset remoteEngineStartTime, CancellationToken cancellationToken);
}
