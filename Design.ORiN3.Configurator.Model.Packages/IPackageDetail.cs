using NuGet.Packaging;
using System;

namespace Design.ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// One version of a provider package, as the feed lists it or as it is installed on the remote engine.
    /// </summary>
    public interface IPackageDetail
    {
        bool Installed { get; }

        Guid Id { get; }

        /// <summary>
        /// The unique id of the installed provider (empty for a version only on the feed).
        /// </summary>
        string ProviderUniqueId { get; }

        string ProviderVersion { get; }

        string Name { get; }

        string Description { get; }

        string LicenseUrl { get; }

        /// <summary>
        /// Empty for an installed version.
        /// </summary>
        string Published { get; }

        string ProjectURL { get; }

        string[] Tags { get; }

        string AtId { get; }

        int Downloads { get; }

        PackageDependencyGroup[] DependencyGroups { get; }

        string Author { get; }

        string Version { get; }

        /// <summary>
        /// The same as <see cref="Version"/>.
        /// </summary>
        string Value { get; }

        string[] TargetFrameworks { get; }
    }
}
