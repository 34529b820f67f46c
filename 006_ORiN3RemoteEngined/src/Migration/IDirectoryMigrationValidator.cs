/*
 * Validates a directory for migration and returns a ValidationResult, asynchronously and with
 * cancellation.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Migration.Ver1_0;

namespace ORiN3.RemoteEngined.Migration;

internal interface IDirectoryMigrationValidator
{
	Task<ValidationResult> ValidateAsync(IDirectoryInfo dir, CancellationToken cancellationToken);
}
