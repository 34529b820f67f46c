/*
 * Deletes files with a short retry, and creates files after making sure their folder exists.
 */
using System.IO;
using System.IO.Abstractions;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.IO.Abstractions
{
    /// <summary>
    /// <see cref="FileInfoEx"/> for <see cref="IFileInfo"/>.
    /// </summary>
    public static class FileInfoExtensions
    {
        private const int MaxDeleteCount = 5;

        public static void SafeDelete(this IFileInfo info)
        {
            for (int i = 0; i < MaxDeleteCount; i++)
            {
                try
                {
                    info.Delete();
                    break;
                }
                catch (IOException e)
                {
                    // Only an IOException with this one HResult is retried; any other exception,
                    // or a failure on the fifth attempt, is rethrown.
                    if (e.HResult != unchecked((int)0x80070020) || i == MaxDeleteCount - 1)
                    {
                        throw;
                    }
                }
                // The wait grows by 50 ms per attempt: 0, 50, 100 and 150 ms, so at most 300 ms
                // pass before the last try.
                System.Threading.Thread.Sleep(i * 50);
            }
        }

        public static async Task SafeDeleteAsync(this IFileInfo info)
        {
            for (int i = 0; i < MaxDeleteCount; i++)
            {
                try
                {
                    info.Delete();
                    break;
                }
                catch (IOException e)
                {
                    if (e.HResult != unchecked((int)0x80070020) || i == MaxDeleteCount - 1)
                    {
                        throw;
                    }
                }
                await Task.Delay(i * 50).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates the parent folder first, because Create throws when it is missing.
        /// </summary>
        public static FileSystemStream SafeCreate(this IFileInfo info)
        {
            // SafeCreate on the parent also creates missing grandparents and does nothing if the
            // folder already exists.
            info.Directory.SafeCreate();
            return info.Create();
        }

        public static async Task<FileSystemStream> SafeCreateAsync(this IFileInfo info)
        {
            await info.Directory.SafeCreateAsync().ConfigureAwait(false);
            // Create replaces the content of an existing file, and the caller owns the returned
            // stream.
            return info.Create();
        }
    }
}
