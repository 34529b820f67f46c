/*
 * Joins the name parts with no separator and converts the result to snake case, so ("Order",
 * "Created") gives order_created. A null array or an empty result throws.
 */
using System;
using System.Linq;

namespace Galvolix.OpenTelemetry
{
    internal static class MetricsNameCreator
    {
        public static string Create(params string[] names)
        {
            if (names == null) throw new ArgumentNullException(nameof(names));

            var name = CaseConverter.ToSnakeCase(string.Join("", names));
            if (string.IsNullOrEmpty(name)) throw new ArgumentException(nameof(name));
            return name;
        }
    }
}
