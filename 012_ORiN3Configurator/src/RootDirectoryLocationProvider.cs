/*
 * Resolves the machine-wide and per-user data directories from the command-line arguments. When an
 * argument is empty, it falls back to a shared settings folder and to the local application data
 * folder. Per-user data is further split by major.minor version under the user directory.
 */
using Design.ORiN3.Configurator;
using ORiN3.Configurator.Arguments;
using Galvolix.CommonUtilities;

namespace ORiN3.Configurator
{
    /// <summary>
    /// ORiN3.Configurator のファイルやフォルダの位置を管理するクラス
    /// </summary>
    internal class RootDirectoryLocationProvider : IRootDirectoryLocationProvider
    {
        private readonly System.IO.DirectoryInfo _machineDir;
        private readonly System.IO.DirectoryInfo _userDir;
        private System.Version _version;

        public RootDirectoryLocationProvider(Argument argument, System.Version version)
        {
            _version = version;
            // 引数で指定されていなければ SettingFolder の公開フォルダを使用する。
            {
                // A non-empty argument path is used as given, without checking that it exists.
                _machineDir = string.IsNullOrEmpty(argument.MachineDir) ? new SettingFolder(
                    "VALDERIA IoT",
                    "1674FE1FA77C4C6083D31C4B38BCB9C1",
                    "ORiN3.Configurator"
                    ).GetDirectoryInfo() :
                    new System.IO.DirectoryInfo(argument.MachineDir);
            }

            // 引数で指定されていなければ LocalApplicationDataFolder のユーザーフォルダを使用する。
            {
                _userDir = string.IsNullOrEmpty(argument.UserDir) ? new LocalApplicationDataFolder(
                    "VALDERIA IoT",
                    "1674FE1FA77C4C6083D31C4B38BCB9C1",
                    "ORiN3.Configurator"
                    ).GetDirectoryInfo() :
                    new System.IO.DirectoryInfo(argument.UserDir);
            }
        }

        public System.IO.DirectoryInfo MachineDir => _machineDir;
        public System.IO.DirectoryInfo UserDir => _userDir;
        /// <summary>
        /// Computed on each access from the version given to the constructor.
        /// </summary>
        public System.IO.DirectoryInfo CurrentVersionsUserDir => GetSpecifiedVersionsUserDir(_version);

        public System.IO.DirectoryInfo GetSpecifiedVersionsUserDir(System.Version version)
        {
            // Only the major and minor numbers count, so versions 3.1.0 and 3.1.5 share the folder
            // 3.1 under the user directory.
            return new System.IO.DirectoryInfo(System.IO.Path.Combine(_userDir.FullName, $"{version.Major}.{version.Minor}"));
        }
    }
}
