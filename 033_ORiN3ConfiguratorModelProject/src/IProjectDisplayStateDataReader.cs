/*
 * Reads project display state asynchronously from a project root, returning a reading result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;
internal interface IProjectDisplayStateDataReader
{
    Task<ProjectDataReadingResult> ReadAsync(string projectRoot, CancellationToken cancellationToken);
}
