/*
 * Computes the entry assembly's version once, converts it to a semantic version string, and
 * returns that string from ToString.
 */
using System.Reflection;
using Galvolix.CommonUtilities.Versioning;
using NuGet.Versioning;

namespace ORiN3.RemoteEngine.Core
{
    /// <summary>
    /// RemoteEngineのバージョンクラス
    /// </summary>
    internal class RemoteEngineVersion
    {
        private readonly string _version;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal RemoteEngineVersion()
        {
            // The entry assembly can be null, as can its version, so both accesses use
            // null-conditional operators before falling back to "0.0.0".
            var version = Assembly.GetEntryAssembly()?.GetName()?.Version;
            _version = version is not null ?
                VersionEx.AssemblyVersionToSemanticVersion(version).ToString()
                : "0.0.0";
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return _version;
        }
    }
}
