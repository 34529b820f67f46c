using System;
using System.Diagnostics.CodeAnalysis;

namespace Galvolix.CommonUtilities.Packaging;

/// <summary>
/// Returns false for platform-specific names and for netstandard or netcoreapp names.
/// </summary>
public interface IFrameworkVersionParser
{
    /// <summary>
    /// Checks whether the targetFramework string is in the form e.g. net8.0, and
    /// returns the version as a <see cref="Version"/> object.<br/>
    /// Doesn't support the other TFMs, like net8.0-windows, etc.
    /// </summary>
    bool TryParseDotNetVersion(string targetFramework, [NotNullWhen(true)] out Version? version);
}
