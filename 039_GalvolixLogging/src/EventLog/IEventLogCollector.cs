using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.Logging.EventLog
{
    /// <summary>
    /// Reads the host's system logs for <see cref="Service.GalvolixEventLogService"/>. A log that the OS does not
    /// have throws <see cref="NotSupportedException"/>.
    /// </summary>
    internal interface IEventLogCollector
    {
        Task<string[]> EnumerateWindowsEventLogNamesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// The selected event logs, one .evtx per log and culture, as zip bytes.
        /// </summary>
        Task<byte[]> ReadWindowsEventLogAsync(IEnumerable<string> names, DateTime startDateTimeUtc, DateTime endDateTimeUtc, IEnumerable<string> cultureNames, CancellationToken cancellationToken);

        /// <summary>
        /// The journal in the range, as text in a zip.
        /// </summary>
        Task<byte[]> ReadLinuxJournalFileAsync(DateTime startDateTimeUtc, DateTime endDateTimeUtc, CancellationToken cancellationToken);
    }
}
