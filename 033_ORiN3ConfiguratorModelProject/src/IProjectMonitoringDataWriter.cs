/*
 * Writes project monitoring data asynchronously under a project root, returning a writing result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;

internal interface IProjectMonitoringDataWriter
{
    Task<ProjectDataWritingResult> WriteAsync(string projectRoot, CancellationToken cancellationToken);
}
