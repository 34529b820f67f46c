/*
 * Supplies DirectoryInfo and FileInfo objects for local settings, PFX, provider, config, plugin
 * and version locations and named files. It uses System.IO types, unlike the
 * System.IO.Abstractions types in other interfaces here.
 */
using System;
using System.IO;

namespace ORiN3.RemoteEngined;

/// <summary>
/// Generates local filenames and directory names.
/// </summary>
internal interface ILocalFileSupplier
{
	DirectoryInfo GetSettingRootDirectory();
	FileInfo GetAuthorityFile();
	FileInfo GetKeymapFile();
	/// <summary>
	/// The params array lets callers pass any number of path segments below the app folder.
	/// </summary>
	string GetPathFromAppFolder(params string[] paths);
	DirectoryInfo GetPfxDirectory();
	/// <summary>
	/// The Guid overload returns a directory tied to that Guid; GetPfxFile adds a file name under
	/// the same Guid.
	/// </summary>
	DirectoryInfo GetPfxDirectory(Guid guid);
	FileInfo GetPfxFile(Guid guid, string fileName);
	DirectoryInfo GetProviderDirectory();
	DirectoryInfo GetConfigDirectory();
	FileInfo GetReConfigFile();
	FileInfo GetAyConfigFile();
	FileInfo GetPlDataFile();
	FileInfo GetC2ConfigFile();
	FileInfo GetAyResourcesFile();
	FileInfo GetRunningFile();
	DirectoryInfo GetPluginsDirectory();
	DirectoryInfo GetVersionDirectory();
	FileInfo GetLoggingFile();
}
