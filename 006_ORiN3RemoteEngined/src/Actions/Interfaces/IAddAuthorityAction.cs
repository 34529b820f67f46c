using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Add authorities to AuthorityFile
/// </summary>
internal interface IAddAuthorityAction
{
	/// <summary>
	/// Appends a single authority entry to the authority file.
	/// </summary>
	Task ExecuteAsync(AuthorityFileBodyData authority, CancellationToken token);
}
