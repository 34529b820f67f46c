using System;

namespace Galvolix.CommonUtilities.Versioning
{
    /// <summary>
    /// Provides public property for the build metaData.
    /// </summary>
    public sealed class BuildMetaData : ExtraVersion
    {
        /// <summary>
        /// It will make <see cref="BuildMetaData"/> without the build metadata.
        /// </summary>
        public BuildMetaData() { }

        /// <summary>
        /// Make <see cref="BuildMetaData"/> using the build metadata.
        /// </summary>
        /// <param name="versions"> array of the build metadata. </param>
        public BuildMetaData(string[] versions) : base(versions) { }

        /// <summary>
        /// Parsing method of <see cref="BuildMetaData"/>
        /// </summary>
        /// <param name="version"> the value instead of <see cref="BuildMetaData"/> </param>
        /// <returns> The <see cref="BuildMetaData"/> with the parameter </returns>
        public static BuildMetaData Parse(string version)
        {
            if (version == null)
                throw new ArgumentNullException(nameof(version));

            // An empty string means no build metadata, so the result has an empty Versions list
            // and ToString gives back an empty string.
            if (string.IsNullOrEmpty(version))
                return new BuildMetaData();

            // Only the leading plus sign is removed; the rest is split on dots, so "+exp.sha"
            // gives the two parts "exp" and "sha".
            if (version.StartsWith("+"))
                return new BuildMetaData(version.Remove(0, 1).Split('.'));

            // Any non-empty text without a leading plus sign is rejected here rather than read as
            // bare metadata.
            throw new ArgumentException("Not a build meta data compliant string.", nameof(version));
        }

        /// <summary>
        /// For the String value of the returns with  the build meta data.
        /// </summary>
        /// <returns> the string with the build meta data </returns>
        public override string ToString() => Versions.Length == 0 ? string.Empty : $"+{string.Join(".", Versions.ToArray())}";
    }
}
