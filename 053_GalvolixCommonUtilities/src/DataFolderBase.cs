/*
 * Base for data folders: a subclass sets Directory, and this class resolves child paths under it
 * and supplies helpers for choosing the base path.
 */
using System;
using System.IO;
using System.Linq;

namespace Galvolix.CommonUtilities
{
    public abstract class DataFolderBase
    {
        /// <summary>格納フォルダ</summary>
        protected abstract DirectoryInfo Directory { get; set; }

        /// <summary>
        /// このデータ格納フォルダを指す<see cref="DirectoryInfo"/>インスタンスを返します。
        /// </summary>
        public DirectoryInfo GetDirectoryInfo()
        {
            return Directory;
        }

        /// <summary>
        /// このデータ格納フォルダ配下のファイルを指すパスを返します。
        /// </summary>
        public string GetChildPath(params string[] path)
        {
            // Only the appended segments are case-converted; the Directory root keeps its casing,
            // e.g. GetChildPath("Logs", "A.txt") on Linux yields <root>/logs/a.txt.
            return Path.Combine(new[] { Directory.FullName }.Concat(DataPathUtil.ConvertPathsLetterCaseByOS(path)).ToArray());
        }

        /// <summary>
        /// The folder the environment variable names, if it is set; otherwise the special folder.
        /// </summary>
        protected static string GetBaseFolder(string environmentVariable, Environment.SpecialFolder specialFolder)
        {
            var value = Environment.GetEnvironmentVariable(environmentVariable);
            // An empty value counts as unset, so the special folder is used.
            return string.IsNullOrEmpty(value) ? Environment.GetFolderPath(specialFolder) : value;
        }

        /// <summary>
        /// システムドライブ文字列を返します。取得できない場合は"/"を返します。
        /// </summary>
        protected static string GetOSXRoot()
        {
            try
            {
                // An empty root or any exception while reading it falls back to "/".
                var value = Path.GetPathRoot(Environment.SystemDirectory);
                return string.IsNullOrEmpty(value) ? "/" : value;
            }
            catch
            {
                return "/";
            }
        }
    }
}
