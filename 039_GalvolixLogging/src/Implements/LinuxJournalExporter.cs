/*
 * Runs journalctl with its output redirected and copies standard output straight into
 * "journal.log" in the destination folder. UTC and a precise ISO format keep the timestamps
 * comparable. A nonzero exit code becomes an exception that carries the trimmed error text.
 */
using Galvolix.Logging.Entities;
using Galvolix.Logging.EventLog;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.Logging.Implements
{
    /// <summary>
    /// Writes the systemd journal of the range to "journal.log" with journalctl (UTC, ISO times).
    /// </summary>
    public class LinuxJournalExporter : ISystemLogExporter
    {
        public const string FileName = "journal.log";

        public async Task ExportAsync(SystemLogQuery query, IDirectoryInfo destination, CancellationToken cancellationToken)
        {
            var startInfo = new ProcessStartInfo("journalctl")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            // ArgumentList passes each argument as is, so the space inside the "--since" and
            // "--until" values needs no quoting.
            foreach (var argument in new[] { "--utc", "--no-pager", "--output=short-iso-precise" })
                startInfo.ArgumentList.Add(argument);
            // An end left at DateTime.MinValue is open.
            if (query.StartDateTimeUtc != DateTime.MinValue)
                startInfo.ArgumentList.Add("--since=" + ToJournalTime(query.StartDateTimeUtc));
            if (query.EndDateTimeUtc != DateTime.MinValue)
                startInfo.ArgumentList.Add("--until=" + ToJournalTime(query.EndDateTimeUtc));

            using var process = Process.Start(startInfo) ?? throw new InvalidOperationException("journalctl could not be started.");
            // Killing the process on cancellation closes its pipes, so the copy and the wait below
            // do not hang. An error from Kill, for example when the process has already exited, is
            // ignored.
            using var killOnCancel = cancellationToken.Register(() => { try { process.Kill(); } catch { } });
            var target = destination.FileSystem.FileInfo.New(Path.Combine(destination.FullName, FileName));
            // Standard error is read at the same time as standard output is copied, so a full
            // error pipe cannot stall journalctl while its output is still being read.
            var error = process.StandardError.ReadToEndAsync(cancellationToken);
            using (var output = target.Create())
            {
                await process.StandardOutput.BaseStream.CopyToAsync(output, cancellationToken).ConfigureAwait(false);
            }
            await process.WaitForExitAsync(cancellationToken).ConfigureAwait(false);

            if (process.ExitCode != 0)
                throw new InvalidOperationException(string.Format("journalctl exited with {0}: {1}", process.ExitCode, (await error.ConfigureAwait(false)).Trim()));
        }

        /// <summary>
        /// Produces "yyyy-MM-dd HH:mm:ss UTC". Fractional seconds are dropped, so the range is
        /// applied at second precision.
        /// </summary>
        private static string ToJournalTime(DateTime dateTimeUtc)
            => dateTimeUtc.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";
    }
}
