/*
 * Extension methods on DirectoryInfo build child paths and create or delete directories. With
 * recursive set, deletion empties the tree bottom-up: first subdirectories, then files through
 * FileInfoEx's retrying delete, and finally the directory itself. The async delete recurses into
 * subdirectories synchronously and awaits only file deletions. SafeCreateAsync does its work
 * synchronously and returns a completed task.
 */
using System.IO;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.IO
{
    public static class DirectoryInfoEx
    {
        public static DirectoryInfo Combine(this DirectoryInfo info, params string[] path)
        {
            string ret = info.FullName;
            foreach(var p in path)
            {
                // Segments are folded onto FullName one at a time, so "/data" with ("x", "y")
                // gives "/data/x/y"; a rooted segment such as "/z" discards everything before it.
                ret = Path.Combine(ret, p);
            }
            return new DirectoryInfo(ret);
        }

        public static FileInfo CombineWithFileName(this DirectoryInfo info, string fileName)
        {
            return new FileInfo(Path.Combine(info.FullName, fileName));
        }

        public static void SafeDelete(this DirectoryInfo info)
        {
            SafeDelete(info, false);
        }

        public static void SafeDelete(this DirectoryInfo info, bool recursive)
        {
            // Without recursion only Delete runs, and DirectoryInfo.Delete throws IOException if
            // the directory is not empty.
            if(recursive)
            {
                var subDirs = info.GetDirectories();
                foreach(var subDir in subDirs)
                {
                    SafeDelete(subDir, recursive);
                }
                var files = info.GetFiles();
                foreach(var file in files)
                {
                    file.SafeDelete();
                }
            }
            info.Delete();
        }

        public static Task SafeDeleteAsync(this DirectoryInfo info)
        {
            return SafeDeleteAsync(info, false);
        }
        
        public static async Task SafeDeleteAsync(this DirectoryInfo info, bool recursive)
        {
            if(recursive)
            {
                var subDirs = info.GetDirectories();
                foreach(var subDir in subDirs)
                {
                    SafeDelete(subDir, recursive);
                }
                var files = info.GetFiles();
                foreach(var file in files)
                {
                    await file.SafeDeleteAsync().ConfigureAwait(false);
                }
            }
            info.Delete();
        }

        public static void SafeCreate(this DirectoryInfo info)
        {
            // Directory.CreateDirectory also creates missing parents and does nothing if the
            // directory already exists.
            Directory.CreateDirectory(info.FullName);
        }
        
        public static Task SafeCreateAsync(this DirectoryInfo info)
        {
            SafeCreate(info);
            return Task.CompletedTask;
        }
    }
}
