/*
 * Runs migration to a target MigrationVersion and reports the outcome as a MigrationResult.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Migration;

internal interface IMigrationManager
{
	Task<MigrationResult> MigrateAsync(MigrationVersion targetVersion, CancellationToken cancellationToken);
}
