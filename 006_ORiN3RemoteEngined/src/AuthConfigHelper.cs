/*
 * Exposes a fixed authorization config version string, always "1".
 */
namespace ORiN3.RemoteEngined;

internal static class AuthConfigHelper
{
    private static readonly string _version = "1";

    internal static string GetAuthConfigVersion()
    {
        return _version;
    }
}
