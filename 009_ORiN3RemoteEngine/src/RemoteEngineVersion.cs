/*
 * Supplies the program's version text, read from the entry assembly's version and converted to a
 * semantic version string.
 */
using System;
using Galvolix.CommonUtilities.Versioning;

namespace ORiN3.RemoteEngine
{
    internal class RemoteEngineVersion
    {
        private readonly string _version;

        internal RemoteEngineVersion()
        {
            // The entry assembly can be null, so the chain may yield null.
            var raw = System.Reflection.Assembly.GetEntryAssembly()?.GetName()?.Version;
            if (raw != null)
            {
                _version = raw.AssemblyVersionToSemanticVersion().ToString();
            }
            else
            {
                // Fallback used when no assembly version can be read.
                _version = "0.0.0";
            }
        }

        public override string ToString()
        {
            return _version;
        }
    }
}
