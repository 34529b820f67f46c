/*
 * Turns the entry assembly's version into a semantic-version string. It returns "0.0.0" when there
 * is no entry assembly, as when called from unmanaged code, or when that assembly has no version.
 */
using System.Reflection;
using Galvolix.CommonUtilities.Versioning;

namespace ORiN3.Configurator.Model.Persistence
{
    internal class ToolVersionGetter
    {
        internal static string GetVersion()
        {
            var assemlyVersion = Assembly.GetEntryAssembly()?.GetName().Version;
            if (assemlyVersion is null)
            {
                return "0.0.0";
            }

            var semanticVersion = VersionEx.AssemblyVersionToSemanticVersion(assemlyVersion);
            return semanticVersion.ToString();
        }
    }
}
