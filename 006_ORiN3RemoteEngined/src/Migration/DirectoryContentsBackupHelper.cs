/*
 * Backs up a directory by moving it whole to the target path, so the source path no longer holds
 * it afterward.
 */
using Galvolix.CommonUtilities.IO.Abstractions;
using System.IO.Abstractions;
using System.Threading.Tasks;
using System.Threading;
namespace ORiN3.RemoteEngined.Migration;
internal class DirectoryContentsBackupHelper : IDirectoryContentsBackoupHelper
{
	public Task BackupAsync(IDirectoryInfo sourceDir, IDirectoryInfo backupTargetDir, CancellationToken cancellationToken)
	{
		// The move runs through the source directory's own file-system abstraction.
		var fileSystem = sourceDir.FileSystem;
		fileSystem.Directory.Move(sourceDir.FullName, backupTargetDir.FullName);

		return Task.CompletedTask;
	}
}
