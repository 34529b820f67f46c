/*
 * Adds extra package sources to the public feed and exposes the base JSON-based equality check
 * internally.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace ORiN3.Configurator.Model.Packages
{
    internal class PackageFeed : PublicPackageFeed
    {
        public IList<PackageSource> AdditionalSources { get; } = new List<PackageSource>();

        internal bool Equals(PackageFeed? other)
        {
            return base.Equals(other);
        }
    }
}
