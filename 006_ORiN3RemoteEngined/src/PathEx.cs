/*
 * Resolves a relative path against the folder that holds the executing assembly, not the working
 * directory, and returns rooted paths unchanged. For example, "logs" next to /opt/app/x.dll
 * becomes /opt/app/logs.
 */
using System;
using System.Reflection;

namespace ORiN3.RemoteEngined
{
    internal static class PathEx
    {
        public static string GetFullPathFromAssemblyPath(string path)
        {
            if (!System.IO.Path.IsPathRooted(path))
            {
                return System.IO.Path.GetFullPath(
                    path,
                    System.IO.Directory.GetParent(Assembly.GetExecutingAssembly().Location)?.FullName ?? throw new ArgumentException("Invalid path was passed [Path=" + path + "]"));
            }
            else
            {
                return path;
            }
        }
    }
}
