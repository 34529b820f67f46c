using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Deletes providers' pfx information.
/// </summary>
internal interface IDeleteProvidersPfxAction
{
	/// <summary>
	/// Removes the certificate bound to the given IP address.
	/// </summary>
	Task ExecuteAsync(string ipAddressStr, CancellationToken token = default);
}
