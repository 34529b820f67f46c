/*
 * Dot-prefixed file names for the reconfig, ayconfig and c2config files in the Ver1_0 layout.
 */
namespace ORiN3.RemoteEngined.Migration.Ver1_0;

internal static class ConstValues
{
	public const string ReConfigFileName = ".reconfig";
	public const string AyConfigFileName = ".ayconfig";
	public const string C2ConfigFileName = ".c2config";
}
