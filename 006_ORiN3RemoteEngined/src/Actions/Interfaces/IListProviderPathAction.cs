using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets provider path list.
/// </summary>
internal interface IListProviderPathAction
{
	/// <summary>
	/// Returns the default and attached provider locations.
	/// </summary>
	Task<ProviderPaths> ExecuteAsync(CancellationToken cancellationToken);
}
