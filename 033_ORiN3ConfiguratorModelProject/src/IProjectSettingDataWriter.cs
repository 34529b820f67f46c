/*
 * Writes project settings asynchronously under a project root, given a project name.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;

internal interface IProjectSettingDataWriter
{
    Task<ProjectDataWritingResult> WriteAsync(string projectRoot, string projectName, CancellationToken cancellationToken);
}
