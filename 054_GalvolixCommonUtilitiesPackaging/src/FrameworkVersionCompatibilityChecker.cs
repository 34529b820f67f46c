/*
 * Decides whether two lists of framework versions share at least one version, treating versions as
 * equal when their major and minor numbers match. A private comparer supplies this looser equality
 * to a set intersection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Galvolix.CommonUtilities.Packaging;

public class FrameworkVersionCompatibilityChecker : IFrameworkVersionCompatibilityChecker
{
    private static readonly FrameworkVersionComparer _frameworkVersionComparer = new();

    /// <summary>
    /// Ignores build and revision, so 8.0 and 8.0.1 compare equal, while 8.0 and 8.1 do not.
    /// </summary>
    private class FrameworkVersionComparer : IEqualityComparer<Version>
    {
        public bool Equals(Version? x, Version? y)
        {
            if (x is null && y is null)
            {
                return true;
            }

            if (x is null || y is null)
            {
                return false;
            }

            return x.Major == y.Major && x.Minor == y.Minor;
        }

        public int GetHashCode([DisallowNull] Version obj)
        {
            // Hashes only major and minor, so every version that Equals treats as equal lands in
            // the same bucket.
            return new Version(obj.Major, obj.Minor, 0).GetHashCode();
        }
    }

    public bool HasCompatibleVersions(IEnumerable<Version> sourceVersions, IEnumerable<Version> targetVersions)
    {
        // Gives false when either list is empty.
        return sourceVersions
            .Intersect(targetVersions, _frameworkVersionComparer)
            .Any();
    }
}
