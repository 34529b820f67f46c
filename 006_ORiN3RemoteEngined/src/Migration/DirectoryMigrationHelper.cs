using System;

namespace ORiN3.RemoteEngined.Migration;

/// <summary>
/// Bundles the validator, copy helper and converter registered for one settings version.
/// </summary>
internal record DirectoryMigrationHelper
(
    IDirectoryMigrationValidator Validator,
    IDirectoryContentsCopyHelper CopyHelper,
    IDirectoryContentsConverter Converter
) : IDirectoryMigrationHelper;
