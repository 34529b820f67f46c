/*
 * Copies directory contents from one IDirectoryInfo to another, asynchronously and with
 * cancellation.
 */
using System.IO.Abstractions;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Migration;

internal interface IDirectoryContentsCopyHelper
{
	Task CopyAsync(IDirectoryInfo fromDir, IDirectoryInfo toDir, System.Threading.CancellationToken cancellationToken);
}
