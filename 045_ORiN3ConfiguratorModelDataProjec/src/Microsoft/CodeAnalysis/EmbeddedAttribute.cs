using System;

namespace Microsoft.CodeAnalysis;

/// <summary>
/// Indicates that the attributed type is to be copied to referencing assemblies,
/// instead of being a dependency of this assemblies.
/// </summary>
internal sealed class EmbeddedAttribute : Attribute
{
}
