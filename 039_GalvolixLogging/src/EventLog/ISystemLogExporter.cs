using Galvolix.Logging.Entities;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.Logging.EventLog
{
    /// <summary>
    /// Writes the part of a system log that a query selects as files into a folder.
    /// </summary>
    public interface ISystemLogExporter
    {
        Task ExportAsync(SystemLogQuery query, IDirectoryInfo destination, CancellationToken cancellationToken);
    }
}
