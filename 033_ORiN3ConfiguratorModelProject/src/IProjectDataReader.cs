/*
 * Reads project data asynchronously, given the project root, project file and cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;
internal interface IProjectDataReader
{
    Task<ProjectDataReadingResult> ReadAsync(string projectRoot, string projectFile, CancellationToken cancellationToken);
}
