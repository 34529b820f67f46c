/*
 * Reads monitoring data asynchronously from a project root into a reading result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;
internal interface IProjectMonitoringDataReader
{
    Task<ProjectDataReadingResult> ReadAsync(string projectRoot, CancellationToken cancellationToken);
}
