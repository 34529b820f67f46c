using System;
using System.Linq;

namespace Galvolix.CommonUtilities.Versioning
{
    /// <summary>
    /// It is a class about the method of the assembly version.
    /// </summary>
    public static class VersionEx
    {
        /// <summary>
        /// Converts <see cref="Version"/> to <see cref="SemanticVersion"/>.
        /// </summary>
        /// <param name="version"> <see cref="Version"/> containing major, minor, and patch version </param>
        /// <returns> <see cref="SemanticVersion"/> containing the converted MMP and pre-release, build meta-data </returns>
        /// <exception cref="ArgumentException"></exception>
        public static SemanticVersion AssemblyVersionToSemanticVersion(this Version version)
        {
            // Version.ToString gives only the parts that were set, so a version built as new
            // Version(1, 2) gives two parts.
            var versions = version.ToString().Split('.');

            // Because of the &&, only a part count other than 4 together with a non-numeric part
            // causes this error; otherwise the code goes on.
            if (versions.Length != 4 &&
                versions.Any(it => int.TryParse(it, out _) == false))
                throw new ArgumentException($"{version} is not an assembly version.");

            return SemanticVersion.Parse(versions.Take(3).Aggregate((i, j) => $"{i}.{j}"));
        }
    }
}
