/*
 * Contract for backing up a source directory's contents into a target backup directory,
 * asynchronously and with cancellation.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Migration.Ver1_0;

namespace ORiN3.RemoteEngined.Migration;

internal interface IDirectoryContentsBackoupHelper
{
	Task BackupAsync(IDirectoryInfo sourceDir, IDirectoryInfo backupTargetDir, CancellationToken cancellationToken);
}
