/*
 * Tracks provider processes: registering and unregistering them, listing the active ones, and
 * terminating them. It also keeps per-provider start counts, which can be read, subtracted or
 * cleared.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Managers;

/// <summary>
/// Interface of provider process manager.
/// </summary>
internal interface IProviderProcessManager
{
	Task RegisterProviderProcessAsync(IProviderProcessInfo providerProcessInfo, CancellationToken token);

	Task UnregisterProviderProcessAsync(int pid, CancellationToken token);

	Task<IEnumerable<IProviderProcessInfo>> GetActiveProviderProcessInfosAsync(CancellationToken token);

	/// <summary>
	/// Selects the process to terminate by its integer pid.
	/// </summary>
	Task TerminateProviderProcessAsync(int pid, CancellationToken token);

	/// <summary>
	/// Selects the process to terminate by its System.Guid id.
	/// </summary>
	Task TerminateProviderProcessAsync(System.Guid id, CancellationToken token);

	Task<IEnumerable<ProviderStartCountInfo>> GetProviderStartCountAsync(CancellationToken token);

	/// <summary>
	/// Subtracts a given collection of counts, while ClearProviderStartCountAsync takes no counts
	/// at all.
	/// </summary>
	Task SubtractProviderStartCountAsync(IReadOnlyCollection<ProviderStartCountInfo> providerStartCountList, CancellationToken token);
	Task ClearProviderStartCountAsync(CancellationToken token);
}
