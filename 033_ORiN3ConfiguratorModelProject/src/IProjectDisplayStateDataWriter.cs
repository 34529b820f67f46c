/*
 * Writes project display state asynchronously under a project root, returning a writing result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;

internal interface IProjectDisplayStateDataWriter
{
    Task<ProjectDataWritingResult> WriteAsync(string projectRoot, CancellationToken cancellationToken);
}
