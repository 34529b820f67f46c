/*
 * Exports Windows event logs through the global EventLogSession. One XPath time filter is built
 * for the whole query, and then ExportLogAndMessages runs once for each pair of log and culture,
 * so 2 logs with 2 cultures make 4 .evtx files. Cancellation is checked only between exports.
 */
using Galvolix.Logging.Entities;
using Galvolix.Logging.EventLog;
using System;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.Logging.Implements
{
    /// <summary>
    /// Exports Windows event logs with their messages: one "{log}.{culture}.evtx" (and its LocaleMetaData) per log and
    /// culture.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class WindowsEventLogExporter : ISystemLogExporter
    {
        public static string[] EnumerateLogNames()
        {
            // The names are sorted ordinally, ignoring case, so a caller that lists them gets a
            // stable order.
            return EventLogSession.GlobalSession.GetLogNames().OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public Task ExportAsync(SystemLogQuery query, IDirectoryInfo destination, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                var xpath = CreateQuery(query.StartDateTimeUtc, query.EndDateTimeUtc);
                foreach (var name in query.LogNames)
                {
                    foreach (var culture in query.Cultures)
                    {
                        // An export that has already started is not interrupted. The token is
                        // checked only before the next pair begins.
                        cancellationToken.ThrowIfCancellationRequested();
                        var target = Path.Combine(destination.FullName, string.Format("{0}.{1}.evtx", ToFileName(name), culture.Name));
                        // Passing true tolerates query errors. The culture selects the language
                        // the event messages are rendered in.
                        EventLogSession.GlobalSession.ExportLogAndMessages(name, PathType.LogName, xpath, target, true, culture);
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// XPath over TimeCreated; an end left at DateTime.MinValue is open.
        /// </summary>
        private static string CreateQuery(DateTime startDateTimeUtc, DateTime endDateTimeUtc)
        {
            // Both bounds are inclusive and keep milliseconds. A bound left at DateTime.MinValue
            // becomes null and is filtered out.
            var conditions = new[]
            {
                startDateTimeUtc == DateTime.MinValue ? null : string.Format(CultureInfo.InvariantCulture, "@SystemTime>='{0:yyyy-MM-ddTHH:mm:ss.fffZ}'", startDateTimeUtc.ToUniversalTime()),
                endDateTimeUtc == DateTime.MinValue ? null : string.Format(CultureInfo.InvariantCulture, "@SystemTime<='{0:yyyy-MM-ddTHH:mm:ss.fffZ}'", endDateTimeUtc.ToUniversalTime()),
            }.Where(x => x != null).ToArray();

            // With no bounds, the query is "*", which matches every event. With only a start
            // bound, the result is "*[System[TimeCreated[@SystemTime>='…']]]".
            return conditions.Length == 0 ? "*" : "*[System[TimeCreated[" + string.Join(" and ", conditions) + "]]]";
        }

        private static string ToFileName(string logName)
        {
            // Characters that are invalid in file names, and both slashes in every case, become
            // '_'. For example, "Microsoft-Windows-X/Operational" is written as
            // "Microsoft-Windows-X_Operational".
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '/', '\\' }).ToArray();
            return new string(logName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
