/*
 * Contract for removing one authority entry from the authority file.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Delete authorities to AuthorityFile
/// </summary>
internal interface IDeleteAuthorityAction
{
	/// <summary>
	/// Chooses the entry by its string ID.
	/// </summary>
	Task ExecuteAsync(string id, CancellationToken token);

	/// <summary>
	/// Chooses the entry by its integer position instead.
	/// </summary>
	Task ExecuteAsync(int index, CancellationToken token);

}
