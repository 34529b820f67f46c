/*
 * File counterpart of IDirectoryMigrationValidator: validates one IFileInfo and returns a
 * ValidationResult.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Migration;
internal interface IFileMigrationValidator
{
	Task<ValidationResult> ValidateAsync(IFileInfo file, CancellationToken cancellationToken);
}
