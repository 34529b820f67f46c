/*
 * Contract for setting a whole collection of authority entries in one asynchronous call.
 */
using ORiN3.RemoteEngined.Data;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

internal interface ISetAuthoritiesAction
{
	Task ExecuteAsync(IReadOnlyCollection<AuthorityFileBodyData> authorities, CancellationToken token);
}
