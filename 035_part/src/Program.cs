/*
 * Clears settings left on disk. It deletes the files in the current-version subfolder of two
 * settings folders, then any subfolder named pfx under the remote engine settings folder. Each
 * stage runs only when its folder exists, and a failed delete is caught per item so the rest still
 * proceed.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Galvolix.CommonUtilities;
using Galvolix.CommonUtilities.IO;

class Program
{
    // remote engineの証明書などの削除
    static async Task Main(string[] args)
    {
        var ver = Assembly.GetExecutingAssembly().GetName().Version;

        var remoteEnginedSettingFolder = new SettingFolder("VALDERIA IoT",
            "1674FE1FA77C4C6083D31C4B38BCB9C1", "ORiN3.RemoteEngined")
            .GetDirectoryInfo();

        var coreSettingFolder = new SettingFolder("VALDERIA IoT",
            "1674FE1FA77C4C6083D31C4B38BCB9C1", "ORiN3.RemoteEngine.Core")
            .GetDirectoryInfo();

        // コアのアセンブリから生成された設定ファイルフォルダ
        if (coreSettingFolder.Exists && ver != null)
        {
            var targetDir = coreSettingFolder.GetDirectories()
                .SingleOrDefault(it => it.Name == $"{ver.Major}.{ver.Minor}");

            if (targetDir != null && targetDir.Exists)
            {
                // ToArray takes a snapshot of the listing, so files are deleted from a fixed list
                // rather than while the directory is still being enumerated.
                foreach (FileInfo fileInfo in targetDir.EnumerateFiles().ToArray())
                {
                    try
                    {
                        await fileInfo.SafeDeleteAsync().ConfigureAwait(true);
                    }
                    catch
                    {
                        // no test.
                    }
                }
            }
        }

        // remote engineの設定ファイルフォルダ
        if (remoteEnginedSettingFolder.Exists)
        {
            // バージョン固定の設定ファイル
            if (ver != null)
            {
                // This uses the same version-named lookup as the core folder; EnumerateFiles lists
                // only files directly inside it, so its subfolders are left in place.
                var targetDir = remoteEnginedSettingFolder.GetDirectories()
                    .SingleOrDefault(it => it.Name == $"{ver.Major}.{ver.Minor}");

                if (targetDir != null && targetDir.Exists)
                {
                    foreach (FileInfo fileInfo in targetDir.EnumerateFiles().ToArray())
                    {
                        try
                        {
                            await fileInfo.SafeDeleteAsync().ConfigureAwait(true);
                        }
                        catch
                        {
                            // no test.
                        }
                    }
                }
            }

            // 証明書用のフォルダ。特にpfx以下
            var dirsToDelete = remoteEnginedSettingFolder.GetDirectories()
                .Where(it => it.Name.Equals("pfx", StringComparison.OrdinalIgnoreCase))
                .ToArray();

            // The name match ignores case, so "PFX" or "Pfx" is removed too; here the delete is
            // called with true, unlike the file deletes above.
            foreach (DirectoryInfo dirInfo in dirsToDelete)
            {
                try
                {
                    await dirInfo.SafeDeleteAsync(true).ConfigureAwait(false);
                }
                catch
                {
                    // no test.
                }
            }
        }
    }
}
