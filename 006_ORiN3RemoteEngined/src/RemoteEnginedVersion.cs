/*
 * Reads the entry assembly's version once at construction, converts it with
 * AssemblyVersionToSemanticVersion, and returns that text from ToString, or "0.0.0" when no
 * version exists.
 */
using System.Reflection;
using Galvolix.CommonUtilities.Versioning;

namespace ORiN3.RemoteEngined;

internal class RemoteEnginedVersion
{
    private readonly string _version;

    internal RemoteEnginedVersion()
    {
        // With no entry assembly, the null-conditionals give null and the constructor falls back
        // to "0.0.0".
        var version = Assembly.GetEntryAssembly()?.GetName()?.Version;

        if (version is not null)
        {
            _version = version.AssemblyVersionToSemanticVersion().ToString();
            return;
        }

        _version = "0.0.0";
    }

    public override string ToString()
    {
        return _version;
    }
}
