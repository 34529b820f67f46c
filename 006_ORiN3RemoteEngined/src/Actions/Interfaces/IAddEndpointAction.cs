using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Adds a remote engine endpoint.
/// </summary>
internal interface IAddEndpointAction
{
	/// <summary>
	/// Adds an endpoint; client certificate checks run only when the flag is set.
	/// </summary>
	Task ExecuteAsync(
		string ipAddressStr, int portNumber, byte[] pfxData, string password, bool enableClientAuthentication, CancellationToken cancellationToken);
}
