using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// A provider package with all its versions, newest first.
    /// </summary>
    public interface IPackage
    {
        string Id { get; }

        bool Installed { get; }

        /// <summary>
        /// True when a version is installed but not the newest.
        /// </summary>
        bool Updatable { get; }

        string Description { get; }

        IEnumerable<string> Authors { get; }

        string IconUrl { get; }

        string LicenseUrl { get; }

        string ProjectUrl { get; }

        string Summary { get; }

        IEnumerable<string> Tags { get; }

        string Title { get; }

        string Version { get; }

        IEnumerable<IPackageDetail> Details { get; }
    }
}
