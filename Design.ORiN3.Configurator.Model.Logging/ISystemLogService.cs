using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Logging
{
    /// <summary>
    /// Fetches the system logs of the machine the remote engine runs on. A failed download leaves no file.
    /// </summary>
    public interface ISystemLogService
    {
        Task DownloadLinuxJournalAsync(IFileInfo file, DateTime startDateTime, DateTime endDateTime, CancellationToken cancellationToken);

        Task DownloadWindowsEventLogAsync(IFileInfo file, IEnumerable<string> logNames, IEnumerable<string> cultureNames, DateTime startDateTime, DateTime endDateTime, CancellationToken cancellationToken);

        Task<string[]> EnumerateWindowsEventLogNamesAsync(CancellationToken cancellationToken);
    }
}
