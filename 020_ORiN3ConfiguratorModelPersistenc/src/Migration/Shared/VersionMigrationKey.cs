/*
 * Identifies a migration step by major version and the minor it starts from.
 */
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;

namespace ORiN3.Configurator.Model.Persistence.Migration.Shared
{
    internal readonly record struct VersionMigrationKey(
        int Major,
        int FromMinor);
}
