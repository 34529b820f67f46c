/*
 * Holds the shared date-time format: ISO-style timestamp with time zone suffix.
 */
namespace ORiN3.RemoteEngine
{
    internal static class Definitions
    {
        internal static readonly string DateTimeFormat = "yyyy-MM-ddTHH:mm:ssK";
    }
}
