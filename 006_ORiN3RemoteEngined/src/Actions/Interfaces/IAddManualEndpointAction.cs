using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Adds a remote engine manual endpoint.
/// </summary>
internal interface IAddManualEndpointAction
{
	/// <summary>
	/// Adds a manual endpoint with its own certificate and password.
	/// </summary>
	Task ExecuteAsync(
		string ipAddressStr, int portNumber, byte[] pfxData, string password, CancellationToken cancellationToken);
}
