/*
 * Orders version strings newest first. Nulls go last, and strings that parse as a NuGet
 * SemanticVersion come before strings that do not. Two parsable strings are ordered by semantic
 * comparison, and any other pair falls back to string comparison. Each step yields an
 * ascending-sense VersionComparisonResult, and Compare inverts it into the int that IComparer
 * expects.
 */
using NuGet.Versioning;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.Model.Packages {
    // バージョン降順にソート
    internal class VersionComparer : IComparer<string?> {
        /// <summary>
        /// Inverting puts larger versions first: "2.0.0" against "1.0.0" gives Descending, which
        /// becomes Ascending and is returned as -1.
        /// </summary>
        public int Compare(string? x, string? y) {
            return VersionComparisonResultConverter.ToInt(
                CompareInternal(x, y).Invert());
        }

        private static VersionComparisonResult CompareInternal(string? x, string? y) {
            // Equal strings, including two nulls, stop here, so the null check below never sees
            // both null.
            if (string.Equals(x, y)) {
                return VersionComparisonResult.Equals;
            }

            // When this returns false, both strings are non-null, which lets them go to the
            // semantic comparison.
            if (CompareNulls(x, y, out var result)) {
                return result;
            }

            if (CompareSemanticVersions(x, y, out result)) {
                return result;
            }

            // Neither string parses. The arguments are swapped here and Invert swaps the sign
            // back, so the final sign matches the culture-sensitive string.Compare(x, y).
            return string.Compare(y, x).ToResult();
        }

        private static bool CompareNulls(
            [NotNullWhen(false)] string? x,
            [NotNullWhen(false)] string? y,
            out VersionComparisonResult result) {

            result = VersionComparisonResult.Undefined;
            if (x == null) {
                result = VersionComparisonResult.Ascending;
            }

            if (y == null) {
                result = VersionComparisonResult.Descending;
            }

            return IsDefined(result);
        }

        private static bool CompareSemanticVersions(string x, string y, out VersionComparisonResult result) {
            result = VersionComparisonResult.Undefined;
            var xIsParsed = SemanticVersion.TryParse(x, out var semverX);
            var yIsParsed = SemanticVersion.TryParse(y, out var semverY);

            if (xIsParsed && yIsParsed) {
                result = semverX.CompareTo(semverY).ToResult();
            }
            else if (xIsParsed) {
                // A parsable string outranks one that does not parse, so after inversion parsable
                // versions sort before free text.
                result = VersionComparisonResult.Descending;
            }
            else if (yIsParsed) {
                result = VersionComparisonResult.Ascending;
            }

            return IsDefined(result);
        }

        private static bool IsDefined(VersionComparisonResult result) {
            return result != VersionComparisonResult.Undefined;
        }
    }

    internal enum VersionComparisonResult : int {
        /// <summary>
        /// Sentinel meaning no decision yet. CompareInternal never returns it, because every branch
        /// yields a defined value.
        /// </summary>
        Undefined = int.MinValue,
        Ascending = -1,
        Equals = 0,
        Descending = 1
    }

    internal static class VersionComparisonResultConverter {
        internal static int ToInt(this VersionComparisonResult result) {
            return (int) result;
        }

        internal static VersionComparisonResult ToResult(this int value) {
            return value switch {
                < 0 => VersionComparisonResult.Ascending,
                0 => VersionComparisonResult.Equals,
                > 0 => VersionComparisonResult.Descending,
            };
        }

        /// <summary>
        /// Equals and Undefined pass through unchanged.
        /// </summary>
        internal static VersionComparisonResult Invert(this VersionComparisonResult result) {
            return result switch {
                VersionComparisonResult.Ascending => VersionComparisonResult.Descending,
                VersionComparisonResult.Descending => VersionComparisonResult.Ascending,
                _ => result,
            };
        }
    }
}
