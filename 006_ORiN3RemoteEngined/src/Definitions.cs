/*
 * Holds shared constants: a timestamp format ending in a time-zone specifier, and the
 * authorization target application name.
 */
namespace ORiN3.RemoteEngined;

internal static class Definitions
{
    internal static readonly string DateTimeFormat = "yyyy-MM-ddTHH:mm:ssK";

    internal static readonly string AuthTargetAppName = "ORiN3.RemoteEngine";
}
