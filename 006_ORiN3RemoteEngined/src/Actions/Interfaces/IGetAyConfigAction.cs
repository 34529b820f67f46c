/*
 * Contract for reading the AyConfig data, returned as an AyConfigData object, asynchronously and
 * with cancellation.
 */
using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets AyConfig.
/// </summary>
internal interface IGetAyConfigAction
{
	Task<AyConfigData> ExecuteAsync(CancellationToken token);
}
