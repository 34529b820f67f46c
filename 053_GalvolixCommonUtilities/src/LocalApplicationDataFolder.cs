using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Galvolix.CommonUtilities
{
    /// <summary>
    /// The per-user data folder of an application, built like <see cref="CommonApplicationDataFolder"/>
    /// from the user's LocalApplicationData folder (on Linux ~/.local/share).
    /// </summary>
    public class LocalApplicationDataFolder : DataFolderBase
    {
        protected override DirectoryInfo Directory { get; set; }

        /// <summary>
        /// このクラスのインスタンスを初期化する
        /// </summary>
        public LocalApplicationDataFolder(string globalScopeId, string groupScopeId, string applicationId)
        {
            var baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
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
