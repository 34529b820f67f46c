/*
 * Turns a plain target framework string such as net8.0 into a Version by matching it with a regex
 * and parsing the captured number.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

using NuGet.Packaging;
using NuGet.Versioning;

namespace Galvolix.CommonUtilities.Packaging;

public class FrameworkVersionParser : IFrameworkVersionParser
{
    /// <summary>
    /// Anchored at both ends, so suffixed forms like net8.0-windows fail, and so do forms without a
    /// dot such as net48.
    /// </summary>
    private static readonly Regex _frameworkRegex = new Regex(@"^net(?<ver>\d+\.\d+)$");

    public bool TryParseDotNetVersion(string targetFramework, [NotNullWhen(true)] out Version? version)
    {
        var match = _frameworkRegex.Match(targetFramework);

        if (match.Success)
        {
            version = new NuGetVersion(match.Groups["ver"].Value).Version;
            return true;
        }

        version = null;
        return false;
    }
}
