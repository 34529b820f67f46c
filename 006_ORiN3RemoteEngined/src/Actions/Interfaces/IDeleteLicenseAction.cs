/*
 * Contract for deleting a stored license, identified by its license ID string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Delete license.
/// </summary>
internal interface IDeleteLicenseAction
{
	Task ExecuteAsync(string licenseId, CancellationToken token);
}
