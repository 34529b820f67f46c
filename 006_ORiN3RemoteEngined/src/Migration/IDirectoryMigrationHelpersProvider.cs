/*
 * Maps each MigrationVersion to its IDirectoryMigrationHelper in a read-only dictionary.
 */
using System.Collections.Generic;
using System.IO.Abstractions;

namespace ORiN3.RemoteEngined.Migration;

internal interface IDirectoryMigrationHelpersProvider
{
	IReadOnlyDictionary<MigrationVersion, IDirectoryMigrationHelper> Helpers { get; }
}
