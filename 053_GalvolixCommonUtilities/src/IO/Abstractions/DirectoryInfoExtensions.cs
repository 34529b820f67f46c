/*
 * Deletes, creates and copies directories through System.IO.Abstractions, so the same code runs
 * against a real or a test file system. Recursive deletion goes depth-first: subdirectories first,
 * then files through FileInfoExtensions.SafeDelete and its retries, then the directory itself. The
 * async variants await each step in turn and finish with a synchronous Delete.
 */
using System.IO.Abstractions;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.IO.Abstractions
{
    /// <summary>
    /// <see cref="DirectoryInfoEx"/> for <see cref="IDirectoryInfo"/>: the same operations, done
    /// through the directory's own <see cref="IFileSystem"/>.
    /// </summary>
    public static class DirectoryInfoExtensions
    {
        public static void SafeDelete(this IDirectoryInfo info)
        {
            SafeDelete(info, false);
        }

        public static void SafeDelete(this IDirectoryInfo info, bool recursive)
        {
            // Without recursive, only the final Delete runs, and it throws when the directory
            // still has content.
            if (recursive)
            {
                foreach (var subDir in info.GetDirectories())
                {
                    SafeDelete(subDir, recursive);
                }
                foreach (var file in info.GetFiles())
                {
                    file.SafeDelete();
                }
            }
            info.Delete();
        }

        public static Task SafeDeleteAsync(this IDirectoryInfo info)
        {
            return SafeDeleteAsync(info, false);
        }

        public static async Task SafeDeleteAsync(this IDirectoryInfo info, bool recursive)
        {
            if (recursive)
            {
                foreach (var subDir in info.GetDirectories())
                {
                    // Each step is awaited one at a time, so the tree is removed in the same order
                    // as SafeDelete and never in parallel.
                    await SafeDeleteAsync(subDir, recursive).ConfigureAwait(false);
                }
                foreach (var file in info.GetFiles())
                {
                    await file.SafeDeleteAsync().ConfigureAwait(false);
                }
            }
            info.Delete();
        }

        /// <summary>
        /// Also creates missing parents, and does nothing when the directory already exists.
        /// </summary>
        public static void SafeCreate(this IDirectoryInfo info)
        {
            info.FileSystem.Directory.CreateDirectory(info.FullName);
            // Refresh drops the cached state, so info.Exists is true afterwards.
            info.Refresh();
        }

        public static Task SafeCreateAsync(this IDirectoryInfo info)
        {
            // Creation is synchronous, and the returned task is already completed.
            SafeCreate(info);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Copies the files of <paramref name="info"/> into <paramref name="destination"/> (created if missing),
        /// and with <paramref name="recursive"/> its sub-directories too.
        /// </summary>
        public static void CopyContentsTo(this IDirectoryInfo info, IDirectoryInfo destination, bool overwrite, bool recursive)
        {
            // Files already in destination stay unless a copied file has the same name; with
            // overwrite false, that copy throws.
            destination.SafeCreate();
            foreach (var file in info.GetFiles())
            {
                file.CopyTo(destination.FileSystem.Path.Combine(destination.FullName, file.Name), overwrite);
            }
            if (!recursive)
            {
                return;
            }
            foreach (var subDir in info.GetDirectories())
            {
                // Example: with recursive, a/b/y.txt copied into d lands in d/b/y.txt, and the
                // nested call's SafeCreate creates d/b.
                subDir.CopyContentsTo(destination.FileSystem.DirectoryInfo.New(destination.FileSystem.Path.Combine(destination.FullName, subDir.Name)), overwrite, recursive);
            }
        }
    }
}
