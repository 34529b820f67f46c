using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Packaging;

/// <summary>
/// Versions that differ only in build or revision, such as 8.0 and 8.0.1, still count as a match.
/// </summary>
public interface IFrameworkVersionCompatibilityChecker
{
    /// <summary>
    /// Determines whether there's any common version object between the source and target frameworks.<br/>
    /// When comparing versions, only checks the major and the minor number components of the versions.
    /// </summary>
    bool HasCompatibleVersions(IEnumerable<Version> sourceVersions, IEnumerable<Version> targetVersions);
}
