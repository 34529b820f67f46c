/*
 * Contract for reading the remote engine configuration as RemoteEngineConfigData, asynchronously
 * and with cancellation.
 */
using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets reconfig.
/// </summary>
internal interface IGetReConfigAction
{
	Task<RemoteEngineConfigData> ExecuteAsync(CancellationToken token);
}
