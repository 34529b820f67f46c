using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Update authorities to AuthorityFile
/// </summary>
internal interface IUpdateAuthorityAction
{
	/// <summary>
	/// Replaces an existing authority entry with the given data.
	/// </summary>
	Task ExecuteAsync(AuthorityFileBodyData authority, CancellationToken token);
}
