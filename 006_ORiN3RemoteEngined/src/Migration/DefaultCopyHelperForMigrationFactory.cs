/*
 * Gives migration code a new DefaultCopyHelper on each Create call.
 */
namespace ORiN3.RemoteEngined.Migration;
internal class DefaultCopyHelperForMigrationFactory : IDefaultCopyHelperForMigrationFactory
{
	public IDirectoryContentsCopyHelper Create()
	{
		return new DefaultCopyHelper();
	}
}
