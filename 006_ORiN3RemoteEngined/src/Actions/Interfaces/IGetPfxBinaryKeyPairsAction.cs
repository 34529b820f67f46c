/*
 * Contract for fetching stored PFX binary key pairs.
 */
using System.Threading.Tasks;
using System.Threading;
using ORiN3.RemoteEngined.Data;
using System.Collections.Generic;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

internal interface IGetPfxBinaryKeyPairsAction
{
	/// <summary>
	/// The result is a read-only collection, so callers cannot add to or remove from it.
	/// </summary>
	Task<IReadOnlyCollection<ORiN3.RemoteEngined.Data.PfxBinaryKeyPair>> ExecuteAsync(CancellationToken token);
}
