using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Deletes a remote engine manual endpoint.
/// </summary>
internal interface IDeleteManualEndpointAction
{
	/// <summary>
	/// The IP address and port together identify the manual endpoint.
	/// </summary>
	Task ExecuteAsync(string ipAddressStr, int portNumber, CancellationToken cancellationToken);
}
