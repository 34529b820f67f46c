using System;
using System.Linq;

namespace Galvolix.Logging.Loggers
{
    internal partial class GalvolixFileTarget
    {
        /// <summary>
        /// Runs before the current file is archived: deletes the oldest archives (*.log) so that, with the file about
        /// to be archived, at most MaxArchiveFiles remain. Names start with the UTC creation time, so name order is age
        /// order. 0 or less keeps every archive.
        /// </summary>
        private void CleanupOldArchiveFiles()
        {
            if (MaxArchiveFiles <= 0)
                return;

            var archives = EnumerateFiles("*.log").OrderBy(x => x, StringComparer.Ordinal).ToArray();
            var excess = archives.Length - (MaxArchiveFiles - 1);
            foreach (var archive in archives.Take(Math.Max(0, excess)))
            {
                try
                {
                    FileSystem.File.Delete(archive);
                }
                catch { }
            }
        }
    }
}
