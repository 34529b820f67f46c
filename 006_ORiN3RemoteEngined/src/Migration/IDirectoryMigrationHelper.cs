/*
 * Bundles the validator, copy helper and converter that one directory migration uses.
 */
using System;

namespace ORiN3.RemoteEngined.Migration;
internal interface IDirectoryMigrationHelper
{
	IDirectoryMigrationValidator Validator { get; }
	IDirectoryContentsCopyHelper CopyHelper { get; }
	IDirectoryContentsConverter Converter { get; }
}
