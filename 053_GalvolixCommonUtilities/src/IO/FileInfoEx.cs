/*
 * Deletes files with retries and creates files after making sure their folder exists. A delete is
 * tried up to five times, with a growing pause between tries. Only an IOException with one
 * specific HResult is retried. The create helpers call DirectoryInfoEx.SafeCreate on the parent
 * directory before opening the file.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.IO
{
    public static class FileInfoEx
    {
        public static void SafeDelete(this FileInfo info)
        {
            const int maxCount = 5;
            for(int i = 0; i < maxCount; i++)
            {
                try
                {
                    info.Delete();
                    break;
                }
                catch(IOException e)
                {
                    // Any other IOException is rethrown at once, and the matching one is rethrown
                    // on the fifth attempt (i = 4), so at most four pauses happen.
                    if(e.HResult != unchecked((int)0x80070020) || i == maxCount - 1)
                    {
                        throw;
                    }
                }
                // The pause grows with the attempt index: 0, 50, 100, then 150 ms.
                System.Threading.Thread.Sleep(i * 50);
            }
        }

        public static async Task SafeDeleteAsync(this FileInfo info)
        {
            const int maxCount = 5;
            for(int i = 0; i < maxCount; i++)
            {
                try
                {
                    info.Delete();
                    break;
                }
                catch(IOException e)
                {
                    if(e.HResult != unchecked((int)0x80070020) || i == maxCount - 1)
                    {
                        throw;
                    }
                }
                await Task.Delay(i * 50).ConfigureAwait(false);
            }
        }

        public static FileStream SafeCreate(this FileInfo info)
        {
            info.Directory.SafeCreate();
            // FileInfo.Create replaces an existing file, and the caller must dispose the returned
            // stream.
            return info.Create();
        }

        public static async Task<FileStream> SafeCreateAsync(this FileInfo info)
        {
            await info.Directory.SafeCreateAsync().ConfigureAwait(false);
            return info.Create();
        }

        public static StreamWriter SafeCreateText(this FileInfo info)
        {
            info.Directory.SafeCreate();
            return info.CreateText();
        }

        public static async Task<StreamWriter> SafeCreateTextAsync(this FileInfo info)
        {
            await info.Directory.SafeCreateAsync().ConfigureAwait(false);
            return info.CreateText();
        }
    }
}
