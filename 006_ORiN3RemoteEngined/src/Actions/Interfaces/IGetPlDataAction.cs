/*
 * Contract for reading PlData asynchronously, with cancellation through the given token.
 */
using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets PlData.
/// </summary>
internal interface IGetPlDataAction
{
	Task<PlData> ExecuteAsync(CancellationToken token);
}
