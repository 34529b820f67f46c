/*
 * Contract for listing available providers.
 */
using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Gets provider path list.
/// </summary>
internal interface IGetProvidersAction
{
	/// <summary>
	/// The option is All, DefaultOnly or AttachedOnly, choosing attached, non-attached or both
	/// kinds of providers for the result.
	/// </summary>
	Task<GetAvailableProvidersResult> ExecuteAsync(GetAvailableProvidersOption option, CancellationToken token);
}
