/*
 * Immutable record carrying one success flag, compared by value.
 */
namespace ORiN3.RemoteEngined;

internal record ConversionResult(
		bool Result);
