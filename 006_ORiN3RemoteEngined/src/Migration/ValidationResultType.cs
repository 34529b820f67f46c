/*
 * Validation outcomes: Ok, NoData when nothing is present, or Broken.
 */
namespace ORiN3.RemoteEngined.Migration;

internal enum ValidationResultType
{
	Ok,
	NoData,
	Broken,
}
