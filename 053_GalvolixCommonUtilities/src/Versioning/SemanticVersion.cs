using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Galvolix.CommonUtilities.Versioning
{
    /// <summary>
    /// Provides methods about semantic versioning 2.0
    /// </summary>
    public sealed class SemanticVersion : IComparable<SemanticVersion>, IEquatable<SemanticVersion>
    {
        /// <summary>
        /// Patterns conforming to <see cref="PreReleaseVersion"/>
        /// </summary>
        private static readonly Regex _isValidPreRelease = new Regex(@"^-((?:0|[1-9]\d*|\d*[a-zA-Z-][0-9a-zA-Z-]*)(?:\.(?:0|[1-9]\d*|\d*[a-zA-Z-][0-9a-zA-Z-]*))*)$");

        /// <summary>
        /// Patterns conforming to <see cref="BuildMetaData"/>
        /// </summary>
        private static readonly Regex _isValidBuildMetaData = new Regex(@"^\+([0-9a-zA-Z-]+(?:\.[0-9a-zA-Z-]+)*)$");

        /// <summary>
        /// Provides public fields about the major version.
        /// </summary>
        public int MajorVersion { get; private set; }

        /// <summary>
        /// Provides public fields about the minor version.
        /// </summary>
        public int MinorVersion { get; private set; }

        /// <summary>
        /// Provides public fields about the patch version.
        /// </summary>
        public int PatchVersion { get; private set; }

        /// <summary>
        /// Provides public fields about the pre-release version.
        /// </summary>
        public PreReleaseVersion PreReleaseVersion { get; private set; }

        /// <summary>
        /// Provides public fields about the build meta-data.
        /// </summary>
        public BuildMetaData BuildMetaData { get; private set; }

        /// <summary>
        /// Make <see cref="SemanticVersion"/> with major and minor and patch.
        /// </summary>
        /// <param name="majorVersion"> integer which is major version </param>
        /// <param name="minorVersion"> integer which is minor version </param>
        /// <param name="patchVersion"> integer which is patch version </param>
        /// <exception cref="ArgumentException"></exception>
        public SemanticVersion(int majorVersion, int minorVersion, int patchVersion) :
            this(majorVersion, minorVersion, patchVersion, string.Empty, string.Empty) { }

        /// <summary>
        /// Make <see cref="SemanticVersion"/> with major and minor and patch and pre-release version and build meta-data.
        /// </summary>
        /// <param name="majorVersion"> integer which is major version </param>
        /// <param name="minorVersion"> integer which is minor version </param>
        /// <param name="patchVersion"> integer which is patch version </param>
        /// <param name="preReleaseVersion"> integers and strings corresponding to RegExp </param>
        /// <param name="buildMetaData"> integers and strings corresponding to RegExp </param>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public SemanticVersion(int majorVersion, int minorVersion, int patchVersion, string preReleaseVersion, string buildMetaData)
        {
            this.MajorVersion = majorVersion;
            this.MinorVersion = minorVersion;
            this.PatchVersion = patchVersion;
            // A null tag is treated as empty. This constructor checks only the leading sign and
            // empty parts, not the stricter patterns that Parse uses.
            this.PreReleaseVersion = PreReleaseVersion.Parse(preReleaseVersion ?? string.Empty);
            this.BuildMetaData = BuildMetaData.Parse(buildMetaData ?? string.Empty);
        }

        /// <summary>
        /// Static method converts the string to a semantic version.
        /// </summary>
        /// <param name="version"> The version variable to be converted. </param>
        /// <returns> A semantic version corresponding to RegExp. </returns>
        /// <exception cref="ArgumentException"></exception>
        public static SemanticVersion Parse(string version)
        {
            version = version ?? string.Empty;

            // Each of the optional groups can match an empty string, so a missing tag arrives as
            // an empty string and not as a null.
            var semanticVersionPattern = new Regex(@"^(?<major>[0-9]+)\.(?<minor>[0-9]+)\.(?<patch>[0-9]+)(?<preRelease>|-[0-9A-Za-z-.]+)(?<buildMetaData>|\+[0-9A-Za-z-.]+)$");
            var match = semanticVersionPattern.Match(version);

            // The tag values keep their leading "-" and "+", as the PreReleaseVersion and
            // BuildMetaData parsers require.
            if (match.Success)
                return Parse(
                    match.Groups["major"].Value,
                    match.Groups["minor"].Value,
                    match.Groups["patch"].Value,
                    match.Groups["preRelease"].Value,
                    match.Groups["buildMetaData"].Value
                    );

            throw new ArgumentException($"Not a semantic versioning compliant string. [Value={version}]", nameof(version));
        }

        /// <summary>
        /// Supports version parsing.
        /// </summary>
        /// <param name="majorVersion"> string containing major of version </param>
        /// <param name="minorVersion"> string containing minor of version </param>
        /// <param name="patchVersion"> string containing patch of version </param>
        /// <param name="preReleaseVersion"> string containing pre-release of version </param>
        /// <param name="buildMetaData"> string containing build meta-data of version </param>
        /// <returns> Supports version parsing </returns>
        /// <exception cref="ArgumentException"></exception>
        private static SemanticVersion Parse(string majorVersion, string minorVersion, string patchVersion, string preReleaseVersion, string buildMetaData)
        {
            // A single "0" is allowed, but a number that starts with zero, such as "01", is
            // rejected.
            if (1 < majorVersion.Length && majorVersion.StartsWith("0"))
                throw new ArgumentException("The major version started at zero.", nameof(majorVersion));
            if (1 < minorVersion.Length && minorVersion.StartsWith("0"))
                throw new ArgumentException("The minor version started at zero.", nameof(minorVersion));
            if (1 < patchVersion.Length && patchVersion.StartsWith("0"))
                throw new ArgumentException("The patch version started at zero.", nameof(patchVersion));
            // The outer pattern accepts any dotted run, so this check rejects empty parts and
            // numeric parts with leading zeros, such as "-01".
            if (!(string.IsNullOrEmpty(preReleaseVersion) || _isValidPreRelease.Match(preReleaseVersion).Success))
                throw new ArgumentException("The pre-release version is incorrect.", nameof(preReleaseVersion));
            if (!(string.IsNullOrEmpty(buildMetaData) || _isValidBuildMetaData.Match(buildMetaData).Success))
                throw new ArgumentException("The build metadata is incorrect.", nameof(buildMetaData));

            // int.Parse throws OverflowException for digit strings beyond int.MaxValue, even after
            // the pattern matches.
            return new SemanticVersion(int.Parse(majorVersion), int.Parse(minorVersion), int.Parse(patchVersion), preReleaseVersion, buildMetaData);
        }

        /// <summary>
        /// It converts <see cref="SemanticVersion"/> structures to strings.
        /// </summary>
        /// <returns> A <see cref="SemanticVersion"/> structure parsed as a string </returns>
        public override string ToString() => $"{this.MajorVersion}.{this.MinorVersion}.{this.PatchVersion}{this.PreReleaseVersion}{this.BuildMetaData}";

        /// <summary>
        /// Compares this version with another <see cref="SemanticVersion"/>.
        /// </summary>
        /// <param name="other"> <see cref="SemanticVersion"/> which is subject to comparison </param>
        /// <returns> compare major, minor, patch, and finally pre-release versions </returns>
        public int CompareTo(SemanticVersion other)
        {
            // A non-null version always sorts after null.
            if (other is null)
                return 1;
            if (this.MajorVersion != other.MajorVersion)
                return this.MajorVersion.CompareTo(other.MajorVersion);
            if (this.MinorVersion != other.MinorVersion)
                return this.MinorVersion.CompareTo(other.MinorVersion);
            if (this.PatchVersion != other.PatchVersion)
                return this.PatchVersion.CompareTo(other.PatchVersion);

            // Compare relationships based on pre-release version.
            return this.PreReleaseVersion.CompareTo(other.PreReleaseVersion);
        }

        private static int Compare(SemanticVersion lhs, SemanticVersion rhs) => lhs is null ? (rhs is null ? 0 : -1) : lhs.CompareTo(rhs);

        public static bool operator >(SemanticVersion lhs, SemanticVersion rhs) => Compare(lhs, rhs) > 0;
        public static bool operator <(SemanticVersion lhs, SemanticVersion rhs) => Compare(lhs, rhs) < 0;
        public static bool operator >=(SemanticVersion lhs, SemanticVersion rhs) => Compare(lhs, rhs) >= 0;
        public static bool operator <=(SemanticVersion lhs, SemanticVersion rhs) => Compare(lhs, rhs) <= 0;
        /// <summary>
        /// == compares the order only, so it ignores build metadata, while Equals also compares it.
        /// The two can disagree.
        /// </summary>
        public static bool operator ==(SemanticVersion lhs, SemanticVersion rhs) => Compare(lhs, rhs) == 0;
        public static bool operator !=(SemanticVersion lhs, SemanticVersion rhs) => !(lhs == rhs);

        public override bool Equals(object obj) => Equals(obj as SemanticVersion);
        public bool Equals(SemanticVersion other)
        {
            if (other is null)
                return false;

            return ReferenceEquals(this, other) ||
                (this.GetType() == other.GetType() &&
                this.MajorVersion == other.MajorVersion &&
                this.MinorVersion == other.MinorVersion &&
                this.PatchVersion == other.PatchVersion &&
                this.PreReleaseVersion == other.PreReleaseVersion &&
                this.BuildMetaData == other.BuildMetaData);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + this.MajorVersion.GetHashCode();
                hash = hash * 31 + this.MinorVersion.GetHashCode();
                hash = hash * 31 + this.PatchVersion.GetHashCode();
                hash = hash * 31 + this.PreReleaseVersion.GetHashCode();
                hash = hash * 31 + this.BuildMetaData.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// It is determined by whether the version is lower than the compatible version.
        /// </summary>
        /// <param name="target"> The version with the version check.</param>
        /// <returns> returns whether the version is lower than the compatible version </returns>
        public bool IsCompatible(SemanticVersion target)
        {
            target = target ?? throw new ArgumentNullException(nameof(target));

            // Only the major number must match; the minor number of the target may be equal or
            // higher.
            if (!(this.MajorVersion == target.MajorVersion))
                return false;
            // For example, 1.2.0 accepts 1.2.0 and 1.5.3 but rejects 1.1.9. Patch numbers and
            // pre-release tags are not checked at all.
            if (this.MinorVersion > target.MinorVersion)
                return false;
            // Otherwise, assume minor version and patch releases are compatible.
            return true;
        }

        /// <summary>
        /// If the version is compatible, it is determined to be the compatible version.
        /// </summary>
        /// <param name="candidates"> Check out the version to compare with.</param>
        /// <returns> the compatible versions, sorted in ascending order </returns>
        public List<SemanticVersion> FindCompatibleVersion(IEnumerable<SemanticVersion> candidates)
        {
            candidates = candidates ?? throw new ArgumentNullException(nameof(candidates));

            var compatibles = new List<SemanticVersion>();

            // A null element reaches IsCompatible, which throws ArgumentNullException.
            foreach (var it in candidates)
            {
                if (this.IsCompatible(it))
                    compatibles.Add(it);
            }

            // The list is sorted with SemanticVersion.CompareTo, so versions that differ only in
            // build metadata keep no set order.
            compatibles.Sort();
            return compatibles;
        }
    }
}
