/*
 * Creates the IDirectoryContentsCopyHelper used by default for migration.
 */
namespace ORiN3.RemoteEngined.Migration;

internal interface IDefaultCopyHelperForMigrationFactory
{
	IDirectoryContentsCopyHelper Create();
}
