/*
 * Dot-prefixed config file names for the Ver1_2 layout, the same values as in Ver1_1.
 */
namespace ORiN3.RemoteEngined.Migration.Ver1_2;

internal static class ConstValues
{
	public const string ReConfigFileName = ".reconfig";
	public const string AyConfigFileName = ".ayconfig";
	public const string C2ConfigFileName = ".c2config";
}
