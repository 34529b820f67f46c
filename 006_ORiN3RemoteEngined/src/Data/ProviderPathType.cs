/*
 * Kinds of provider path: the default root, an attached root, or an attached file.
 */
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Data;

internal enum ProviderPathType
{
	DefaultRoot,
	AttachedRoot,
	AttachedFile,
}
