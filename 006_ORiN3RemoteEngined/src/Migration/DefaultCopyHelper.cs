/*
 * Copies the contents of one directory into another through a library extension call, and finishes
 * synchronously before returning.
 */
using Galvolix.CommonUtilities.IO.Abstractions;
using System.IO.Abstractions;
using System.Threading.Tasks;
using System.Threading;
namespace ORiN3.RemoteEngined.Migration;
public class DefaultCopyHelper : IDirectoryContentsCopyHelper
{
	public Task CopyAsync(IDirectoryInfo fromDir, IDirectoryInfo toDir, CancellationToken cancellationToken)
	{
		fromDir.CopyContentsTo(toDir, true, true);
		// The copy is already done here, so a completed task is returned.
		return Task.CompletedTask;
	}
}
