/*
 * Maps the engine's files and folders to paths. Every getter rebuilds the root through
 * GetSettingPath. A configured FileOutputDirectory is used directly; otherwise the root is a
 * setting folder from the shared utilities library, named after the executing assembly.
 * Version-specific items sit in a major.minor child taken from the assembly version, so 2.1.0 and
 * 2.1.5 share files while 2.2 gets its own. The getters only build paths and never create folders
 * or files.
 */
using ORiN3.Provider.Config;
using ORiN3.RemoteEngined.Options;
using Microsoft.Extensions.Options;
using System;
using System.IO;
using System.Reflection;

namespace ORiN3.RemoteEngined
{
    internal class LocalFileSupplier : ILocalFileSupplier
    {
        #region --- Constructors ---

        /// <summary>
        /// Only the settings value current at construction is stored. The options monitor itself is
        /// not kept, so the root is fixed by that snapshot.
        /// </summary>
        private LocalFileSupplier(RemoteEnginedSettings remoteEnginedSettings)
        {
            _remoteEnginedSettings = remoteEnginedSettings;
        }

        public LocalFileSupplier() : this(new RemoteEnginedSettings())
        {
        }

        public LocalFileSupplier(IOptionsMonitor<RemoteEnginedSettings> remoteEnginedSettingsOption) : this(remoteEnginedSettingsOption.CurrentValue)
        {
        }
        #endregion

        /// <summary>
        /// standard output directory.
        /// </summary>
        /// <returns></returns>
        public DirectoryInfo GetSettingRootDirectory()
        {
            return this.GetSettingPath().GetDirectoryInfo();
        }

        /// <summary>
        /// Provider
        /// </summary>
        /// <returns></returns>
        public DirectoryInfo GetProviderDirectory()
        {
            return new DirectoryInfo(this.GetSettingPath().GetChildPath(ProviderDirectoryName));
        }

        /// <summary>
        /// Pfx
        /// </summary>
        /// <returns></returns>
        public DirectoryInfo GetPfxDirectory()
        {
            return new DirectoryInfo(this.GetSettingPath().GetChildPath(PfxDirectoryName));
        }

        /// <summary>
        /// Pfx/<guid>
        /// </summary>
        /// <returns></returns>
        public DirectoryInfo GetPfxDirectory(Guid guid)
        {
            return new DirectoryInfo(this.GetSettingPath().GetChildPath(PfxDirectoryName, guid.ToString()));
        }

        /// <summary>
        /// Plugins
        /// </summary>
        /// <returns></returns>
        public DirectoryInfo GetPluginsDirectory()
        {
            return new DirectoryInfo(this.GetSettingPath().GetChildPath(PluginsDirectoryName));
        }

        /// <summary>
        /// Data/<version: major.minor>/configs
        /// </summary>
        /// <returns></returns>
        public DirectoryInfo GetConfigDirectory()
        {
            // Built on GetVersionDirectory. With version 3.2 it resolves to <root>/3.2/configs.
            return new DirectoryInfo(Path.Combine(this.GetVersionDirectory().FullName, ConfigDirectoryName));
        }

        /// <summary>
        /// Pfx/.keymap
        /// </summary>
        /// <returns></returns>
        public FileInfo GetKeymapFile()
        {
            return new FileInfo(this.GetSettingPath().GetChildPath(PfxDirectoryName, KeymapFileName));
        }

        /// <summary>
        /// Pfx/<guid>/<fileName>
        /// </summary>
        /// <returns></returns>
        public FileInfo GetPfxFile(Guid guid, string fileName)
        {
            return new FileInfo(this.GetSettingPath().GetChildPath(PfxDirectoryName, guid.ToString(), fileName));
        }

        /// <summary>
        /// Pfx/.authority
        /// </summary>
        /// <returns></returns>
        public FileInfo GetAuthorityFile()
        {
            return new FileInfo(this.GetSettingPath().GetChildPath(PfxDirectoryName, AuthorityFileName));
        }

        /// <summary>
        /// Data/<version: major.minor>/configs/.reconfig
        /// </summary>
        /// <returns></returns>
        public FileInfo GetReConfigFile()
        {
            return new FileInfo(Path.Combine(this.GetConfigDirectory().FullName, ReconfigFileName));
        }

        /// <summary>
        /// Data/<version: major.minor>/configs/.ayconfig
        /// </summary>
        /// <returns></returns>
        public FileInfo GetAyConfigFile()
        {
            return new FileInfo(Path.Combine(this.GetConfigDirectory().FullName, AyConfigFileName));
        }

        /// <summary>
        /// Data/.pldata
        /// </summary>
        /// <returns></returns>
        public FileInfo GetPlDataFile()
        {
            return new FileInfo(this.GetSettingPath().GetChildPath(PlDataFileName));
        }

        /// <summary>
        /// Data/<version: major.minor>/.ayresources
        /// </summary>
        /// <returns></returns>
        public FileInfo GetAyResourcesFile()
        {
            // Uses the same major.minor child that GetVersionDirectory builds, so the file sits
            // directly in the version folder.
            return new FileInfo(this.GetSettingPath().GetChildPath($"{_version.Major}.{_version.Minor}", AyResourcesFileName));
        }

        /// <summary>
        /// Data/<version: major.minor>/configs/.c2config
        /// </summary>
        /// <returns></returns>
        public FileInfo GetC2ConfigFile()
        {
            return new FileInfo(Path.Combine(this.GetConfigDirectory().FullName, C2ConfigFileName));
        }

        /// <summary>
        /// 出力パスを取得します。
        /// </summary>
        /// <returns></returns>
        private Galvolix.CommonUtilities.DataFolderBase GetSettingPath()
        {
            var fileOutputDirectory = _remoteEnginedSettings.FileOutputDirectory;
            // Only null or empty falls through to the library folder. A whitespace-only value is
            // still taken as a directory path.
            if (!string.IsNullOrEmpty(fileOutputDirectory))
            {
                //パス指定があった場合はそちらを優先
                return new DataFolder(new DirectoryInfo(fileOutputDirectory));
            }

            var folder = "1674FE1FA77C4C6083D31C4B38BCB9C1";//世界で一つだけの名前空間

            var executingAssemblyFile = GetExecutingAssemblyFile();
            // The range slice strips the extension, so an assembly file named Engine.dll gives the
            // name Engine.
            var name = executingAssemblyFile.Name[..^executingAssemblyFile.Extension.Length];
            return new Galvolix.CommonUtilities.SettingFolder("VALDERIA IoT", folder, name);
        }

        private static FileInfo GetExecutingAssemblyFile()
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var executingAssemblyFile = new FileInfo(executingAssembly.Location);
            return executingAssemblyFile;
        }

        public string GetPathFromAppFolder(params string[] paths)
        {
            // With no parts this is empty and the application folder itself is returned. A rooted
            // part makes Path.Combine drop everything before it, including the application folder.
            var childPath = Path.Combine(paths);

            var executingAssemblyFile = GetExecutingAssemblyFile();
            var r = Path.Combine(
                executingAssemblyFile.DirectoryName ?? throw new Exception("The folder of the executing assembly is null."),
                childPath
            );
            return r;
        }

        /// <summary>
        /// Data/<version: major.minor>/.running
        /// </summary>
        /// <returns></returns>
        public FileInfo GetRunningFile()
        {
            // Placed in the version folder, so each major.minor version has its own file.
            return new FileInfo(this.GetSettingPath().GetChildPath($"{_version.Major}.{_version.Minor}", RunningFileName));
        }

        public DirectoryInfo GetVersionDirectory() => new DirectoryInfo(this.GetSettingPath().GetChildPath($"{_version.Major}.{_version.Minor}"));

        /// <summary>
        /// Data/<version: major.minor>/remoteengined.logging.json
        /// </summary>
        public FileInfo GetLoggingFile()
        {
            return new FileInfo(Path.Combine(this.GetVersionDirectory().FullName, LoggingFileName));
        }

        /// <summary>
        /// Read once per process. If the assembly has no version, type initialization fails and
        /// every later use of this class throws.
        /// </summary>
        private static readonly Version _version = Assembly.GetExecutingAssembly().GetName().Version ?? throw new Exception("Failed to get the assembly version.");

        #region --- Fields --- 

        private readonly RemoteEnginedSettings _remoteEnginedSettings;

        #endregion

        #region --- Constants ---
        private const string ProviderDirectoryName = "Provider";
        private const string PfxDirectoryName = "Pfx";
        private const string PluginsDirectoryName = "Plugins";
        private const string ConfigDirectoryName = "configs";
        private const string KeymapFileName = ".keymap";
        private const string AuthorityFileName = ".authority";
        private const string ReconfigFileName = ".reconfig";
        private const string AyConfigFileName = ".ayconfig";
        private const string PlDataFileName = ".pldata";
        private const string C2ConfigFileName = ".c2config";
        private const string AyResourcesFileName = ".ayresources";
        private const string RunningFileName = ".running";
        private const string LoggingFileName = "remoteengined.logging.json";
        #endregion

        /// <summary>
        /// Wraps a plain directory in the library's folder base. This lets a configured output
        /// directory and the library setting folder both serve GetChildPath and GetDirectoryInfo.
        /// </summary>
        private class DataFolder : Galvolix.CommonUtilities.DataFolderBase
        {
            private DirectoryInfo _directory;

            public DataFolder(DirectoryInfo directoryInfo)
            {
                _directory = directoryInfo;
            }

            protected override DirectoryInfo Directory
            {
                get => _directory;
                // The directory is fixed by the constructor, and any attempt to reassign it
                // throws.
                set => throw new NotSupportedException();
            }
        }
    }
}
