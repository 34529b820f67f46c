/*
 * Holds a list of package sources and compares two feeds by serializing each one to JSON text.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace ORiN3.Configurator.Model.Packages
{
    internal class PublicPackageFeed
    {
        public IList<PackageSource> Sources { get; } = new List<PackageSource>();

        protected bool Equals(PublicPackageFeed? other)
        {
            // A null other serializes to "null", so it never equals an instance. The order of the
            // sources matters, because JSON keeps list order.
            return Object.Equals(JsonSerializer.Serialize(this), JsonSerializer.Serialize(other));
        }
    }
}
