using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Galvolix.CommonUtilities
{
    public class CommonApplicationDataFolder : DataFolderBase
    {
        /// <summary>
        /// Environment variable that, when set, replaces the CommonApplicationData folder (and the
        /// macOS /usr/local/share), for example to keep the settings of a test or of a non-root
        /// user in a writable folder.
        /// </summary>
        public const string BaseFolderVariable = "GALVOLIX_COMMON_APPLICATION_DATA";

        protected override DirectoryInfo Directory { get; set; }

        /// <summary>
        /// このクラスのインスタンスを初期化する
        /// </summary>
        public CommonApplicationDataFolder(string globalScopeId, string groupScopeId, string applicationId)
        {
            // Only Windows uses all three ids, with their case kept. Other systems use just
            // applicationId, lowercased with the current culture.
            var overriddenBase = Environment.GetEnvironmentVariable(BaseFolderVariable);
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                Directory = new DirectoryInfo(Path.Combine(GetBaseFolder(BaseFolderVariable, Environment.SpecialFolder.CommonApplicationData), globalScopeId, groupScopeId, applicationId));
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX) && string.IsNullOrEmpty(overriddenBase))
            {
                // With a root of "/" and an id of "MyApp", this yields "/usr/local/share/myapp".
                Directory = new DirectoryInfo(Path.Combine(GetOSXRoot(), "usr", "local", "share", applicationId.ToLower()));
            }
            else
            {
                Directory = new DirectoryInfo(Path.Combine(GetBaseFolder(BaseFolderVariable, Environment.SpecialFolder.CommonApplicationData), applicationId.ToLower()));
            }
        }
    }
}
