using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Abstractions;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.Logging.EventLog.Parser
{
    /// <summary>
    /// Reads the arguments of an event-log request and packs the exported files for the reply.
    /// </summary>
    internal class EventLogProcessor
    {
        private readonly IFileSystem _fileSystem;

        public EventLogProcessor(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// Culture names such as "ja-JP" or "en-US"; unknown names are skipped, and with none left the current UI
        /// culture is taken.
        /// </summary>
        public IReadOnlyList<CultureInfo> ParseCultureNames(IEnumerable<string> cultureNames)
        {
            var cultures = new List<CultureInfo>();
            foreach (var name in cultureNames ?? Enumerable.Empty<string>())
            {
                try
                {
                    var culture = CultureInfo.GetCultureInfo(name, predefinedOnly: true);
                    if (!cultures.Contains(culture))
                        cultures.Add(culture);
                }
                catch (CultureNotFoundException) { }
                catch (ArgumentNullException) { }
            }

            if (cultures.Count == 0)
                cultures.Add(CultureInfo.CurrentUICulture);

            return cultures;
        }

        /// <summary>
        /// Every file under the folder, by its path relative to the folder, in one zip.
        /// </summary>
        public async Task<byte[]> ArchiveAsync(IDirectoryInfo directory, CancellationToken cancellationToken)
        {
            using var memory = new MemoryStream();
            using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, leaveOpen: true))
            {
                foreach (var file in directory.EnumerateFiles("*", SearchOption.AllDirectories))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    var entryName = _fileSystem.Path.GetRelativePath(directory.FullName, file.FullName).Replace('\\', '/');
                    var entry = zip.CreateEntry(entryName, CompressionLevel.Optimal);
                    using var source = file.OpenRead();
                    using var target = entry.Open();
                    await source.CopyToAsync(target, cancellationToken).ConfigureAwait(false);
                }
            }
            return memory.ToArray();
        }
    }
}
