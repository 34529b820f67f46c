using System;

namespace Galvolix.CommonUtilities.Versioning
{
    /// <summary>
    /// It inherits publics method and property from <see cref="ExtraVersion"/>
    /// About pre-release version.
    /// </summary>
    public sealed class PreReleaseVersion : ExtraVersion
    {
        /// <summary>
        /// It make the <see cref="PreReleaseVersion"/> without the pre-release version.
        /// </summary>
        public PreReleaseVersion() { }

        /// <summary>
        /// It make the <see cref="PreReleaseVersion"/> with the pre-release version.
        /// </summary>
        /// <param name="versions"> An array of strings containing the pre-release version information </param>
        public PreReleaseVersion(string[] versions) : base(versions) { }

        /// <summary>
        /// Parsing pre-release version from string.
        /// </summary>
        /// <param name="version"> string to parse </param>
        /// <returns> pre-release version structure </returns>
        public static PreReleaseVersion Parse(string version)
        {
            if (version is null)
                throw new ArgumentNullException(nameof(version));

            // An empty string means no pre-release, so the result sorts above any tagged version
            // with the same numbers.
            if (string.IsNullOrEmpty(version))
                return new PreReleaseVersion();

            // Only the leading hyphen is removed, so "-rc.1" becomes the parts "rc" and "1".
            if (version.StartsWith("-"))
                return new PreReleaseVersion(version.Remove(0, 1).Split('.'));

            // Text without a leading hyphen is rejected rather than read as a bare tag.
            throw new ArgumentException("Not a pre-release version compliant string.", nameof(version));
        }

        /// <summary>
        /// It convert <see cref="PreReleaseVersion"/> to string.
        /// </summary>
        /// <returns> Returns a string with the extra-release version structure. </returns>
        public override string ToString() => Versions.Length == 0 ? string.Empty : $"-{string.Join(".", Versions.ToArray())}";
    }
}
