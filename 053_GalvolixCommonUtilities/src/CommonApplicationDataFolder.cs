using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Galvolix.CommonUtilities
{
    public class CommonApplicationDataFolder : DataFolderBase
    {
        protected override DirectoryInfo Directory { get; set; }

        /// <summary>
        /// このクラスのインスタンスを初期化する
        /// </summary>
        public CommonApplicationDataFolder(string globalScopeId, string groupScopeId, string applicationId)
        {
            // Only Windows uses all three ids, with their case kept. Other systems use just
            // applicationId, lowercased with the current culture.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                Directory = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), globalScopeId, groupScopeId, applicationId));
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                // With a root of "/" and an id of "MyApp", this yields "/usr/local/share/myapp".
                Directory = new DirectoryInfo(Path.Combine(GetOSXRoot(), "usr", "local", "share", applicationId.ToLower()));
            }
            else
            {
                Directory = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), applicationId.ToLower()));
            }
        }
    }
}
