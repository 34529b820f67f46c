/*
 * Bundles the validator, copy helper and converter that migration uses for one configuration
 * version.
 */
using System;
using System.IO.Abstractions;
using ORiN3.RemoteEngined.Migration.Ver1_0;

namespace ORiN3.RemoteEngined.Migration;

internal record DirectoryMigrationHelper
(
    IDirectoryMigrationValidator Validator,
    IDirectoryContentsCopyHelper CopyHelper,
    IDirectoryContentsConverter Converter
) : IDirectoryMigrationHelper;
