/*
 * Compares and classifies paths by resolved text. Inputs are made absolute with Path.GetFullPath
 * against a base directory and trailing separators are trimmed. Comparison is case-insensitive
 * only on Windows. IsChildPath reuses Equals while walking up parent directories. IsNetworkPath
 * checks UNC hosts on Windows, then the drive type of the root. Equals and IsChildPath never
 * consult the file system.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace Galvolix.CommonUtilities.IO
{
    /// <summary>
    /// 文字列の扱いによって危険な状態になり得るファイルパスを、安全に使用できるようにするためのクラスです。
    /// </summary>
    public static class PathUtil
    {
        /// <summary>
        /// パス文字列の表記（ルートパスや相対パス構造、末尾の区切り文字）に依らず、2つのパスが同じ場所を指すかどうかを判定します。
        /// 各パス文字列は Path.GetFullPath を使用して、基本パスからの相対パスとして解決されます。
        /// 基本パスは null 指定の場合、Environment.CurrentDirectory を基本パスとした扱いになります。
        /// </summary>
        public static bool Equals(string path1, string path2, string basePath = null)
        {
            if (basePath == null)
            {
                basePath = Environment.CurrentDirectory;
            }
            string fullPath1 = Path.GetFullPath(path1, basePath);
            string fullPath2 = Path.GetFullPath(path2, basePath);

            // Trimming makes C:\a\ and C:\a compare equal. Roots are trimmed as well, so / becomes
            // an empty string, but both sides are treated alike.
            string trimPath1 = TrimLastSeparator(fullPath1);
            string trimPath2 = TrimLastSeparator(fullPath2);

            return string.Equals(trimPath1, trimPath2, RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>
        /// The walk starts at the child's parent directory, so a path is never its own child.
        /// GetDirectoryName returns null above the root, which ends the loop. Child /a/b/c with
        /// parent /a checks /a/b, then /a, and returns true.
        /// </summary>
        public static bool IsChildPath(string child, string parent, string basePath = null)
        {
            if (basePath == null)
            {
                basePath = Environment.CurrentDirectory;
            }
            string childFullPath = Path.GetFullPath(child, basePath);
            string parentFullPath = Path.GetFullPath(parent, basePath);

            string path = Path.GetDirectoryName(childFullPath);
            while (path != null)
            {
                // Both arguments are already absolute, so the current-directory base this call
                // falls back to does not change them.
                if (Equals(path, parentFullPath) == true)
                {
                    return true;
                }
                path = Path.GetDirectoryName(path);
            }
            return false;
        }

        /// <summary>
        /// On Windows both separator characters count; elsewhere only the platform separator.
        /// TrimEnd removes every trailing separator, not just one.
        /// </summary>
        private static string TrimLastSeparator(string path)
        {
            char[] separators;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) == true)
            {
                separators = new char[]
                {
                    Path.DirectorySeparatorChar,
                    Path.AltDirectorySeparatorChar,
                };
            }
            else
            {
                separators = new char[]
                {
                    Path.DirectorySeparatorChar,
                };
            }
            return path.TrimEnd(separators);
        }

        /// <summary>
        /// 指定したパスがネットワークパスであるかどうかを判定します。
        /// パス文字列は Path.GetFullPath を使用して基本パスからの相対パスとして解決し、そのルートパスを基に判定します。
        /// 基本パスは null 指定の場合、Environment.CurrentDirectory を基本パスとした扱いになります。
        /// </summary>
        public static bool IsNetworkPath(string path, string basePath = null)
        {
            if (basePath == null)
            {
                basePath = Environment.CurrentDirectory;
            }
            string fullPath = Path.GetFullPath(path, basePath);

            // WindowsのネットワークパスがUNCパスかどうかを確認
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                if (Uri.TryCreate(fullPath, UriKind.RelativeOrAbsolute, out Uri? uri))
                {
                    if (uri?.IsUnc == true)
                    {
                        return (uri.Host != IPAddress.Loopback.ToString() && uri.Host != "localhost");
                    }
                }
            }

            string? pathRoot = Path.GetPathRoot(fullPath);
            if (pathRoot == null)
            {
                return false;
            }
            DriveInfo drive = new DriveInfo(pathRoot);
            return drive.DriveType == DriveType.Network;
        }
    }
}
