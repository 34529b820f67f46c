using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Deletes a remote engine endpoint.
/// </summary>
internal interface IDeleteEndpointAction
{
	/// <summary>
	/// The IP address and port together identify the endpoint.
	/// </summary>
	Task ExecuteAsync(string ipAddressStr, int portNumber, CancellationToken cancellationToken);
}
