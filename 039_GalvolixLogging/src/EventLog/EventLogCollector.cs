/*
 * Exports one system log into a temporary folder, zips the folder and returns the zip bytes. The
 * public methods first check the OS, then build a SystemLogQuery and pass it with the matching
 * exporter to CollectAsync. CollectAsync creates the folder, lets the exporter fill it, has
 * EventLogProcessor archive every file in it, and deletes the folder whether or not these steps
 * succeed.
 */
using Galvolix.Logging.Entities;
using Galvolix.Logging.EventLog.Parser;
using Galvolix.Logging.Implements;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.Logging.EventLog
{
    /// <summary>
    /// Exports a system log into a fresh temporary folder, archives the folder and deletes it again.
    /// </summary>
    internal class EventLogCollector : IEventLogCollector
    {
        private readonly IFileSystem _fileSystem;
        private readonly EventLogProcessor _processor;

        public EventLogCollector(IFileSystem fileSystem, EventLogProcessor processor)
        {
            _fileSystem = fileSystem;
            _processor = processor;
        }

        public Task<string[]> EnumerateWindowsEventLogNamesAsync(CancellationToken cancellationToken)
        {
            // The method is not async, so on another OS the exception reaches the caller directly
            // instead of faulting a returned task.
            if (!OperatingSystem.IsWindows())
                throw new NotSupportedException("Windows event logs are not available on this OS.");

            return Task.Run(() => WindowsEventLogExporter.EnumerateLogNames(), cancellationToken);
        }

        public Task<byte[]> ReadWindowsEventLogAsync(IEnumerable<string> names, DateTime startDateTimeUtc, DateTime endDateTimeUtc, IEnumerable<string> cultureNames, CancellationToken cancellationToken)
        {
            if (!OperatingSystem.IsWindows())
                throw new NotSupportedException("Windows event logs are not available on this OS.");

            // ToArray takes a snapshot of the names. ParseCultureNames skips unknown culture names
            // and falls back to the current UI culture, so the query always has at least one
            // culture.
            var query = new SystemLogQuery(startDateTimeUtc, endDateTimeUtc, names.ToArray(), _processor.ParseCultureNames(cultureNames));
            return CollectAsync(new WindowsEventLogExporter(), query, cancellationToken);
        }

        public Task<byte[]> ReadLinuxJournalFileAsync(DateTime startDateTimeUtc, DateTime endDateTimeUtc, CancellationToken cancellationToken)
        {
            if (!OperatingSystem.IsLinux())
                throw new NotSupportedException("The Linux journal is not available on this OS.");

            // journalctl exports by time only, so the query gets empty name and culture lists.
            var query = new SystemLogQuery(startDateTimeUtc, endDateTimeUtc, Array.Empty<string>(), Array.Empty<System.Globalization.CultureInfo>());
            return CollectAsync(new LinuxJournalExporter(), query, cancellationToken);
        }

        private async Task<byte[]> CollectAsync(ISystemLogExporter exporter, SystemLogQuery query, CancellationToken cancellationToken)
        {
            // The "N" format gives a GUID of 32 hex digits with no hyphens, so each call gets its
            // own folder and concurrent exports do not mix files.
            var workDir = _fileSystem.DirectoryInfo.New(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            try
            {
                workDir.Create();
                await exporter.ExportAsync(query, workDir, cancellationToken).ConfigureAwait(false);
                return await _processor.ArchiveAsync(workDir, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                try
                {
                    // The Exists check covers a Create that failed. Any error while deleting is
                    // swallowed so that it cannot replace the result or the exception from the
                    // export.
                    if (_fileSystem.Directory.Exists(workDir.FullName))
                        _fileSystem.Directory.Delete(workDir.FullName, true);
                }
                catch { }
            }
        }
    }
}
