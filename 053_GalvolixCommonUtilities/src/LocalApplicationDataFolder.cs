using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Galvolix.CommonUtilities
{
    /// <summary>
    /// The per-user data folder of an application, built like <see cref="CommonApplicationDataFolder"/>
    /// from the user's LocalApplicationData folder (on Linux ~/.local/share). The environment
    /// variable <see cref="BaseFolderVariable"/> replaces that base folder.
    /// </summary>
    public class LocalApplicationDataFolder : DataFolderBase
    {
        /// <summary>
        /// Environment variable that, when set, replaces the LocalApplicationData folder.
        /// </summary>
        public const string BaseFolderVariable = "GALVOLIX_LOCAL_APPLICATION_DATA";

        protected override DirectoryInfo Directory { get; set; }

        /// <summary>
        /// このクラスのインスタンスを初期化する
        /// </summary>
        public LocalApplicationDataFolder(string globalScopeId, string groupScopeId, string applicationId)
        {
            var baseFolder = GetBaseFolder(BaseFolderVariable, Environment.SpecialFolder.LocalApplicationData);
            // As in CommonApplicationDataFolder, only Windows uses all three ids with their case
            // kept; other systems use just applicationId, lowercased.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                Directory = new DirectoryInfo(Path.Combine(baseFolder, globalScopeId, groupScopeId, applicationId));
            }
            else
            {
                Directory = new DirectoryInfo(Path.Combine(baseFolder, applicationId.ToLower()));
            }
        }
    }
}
