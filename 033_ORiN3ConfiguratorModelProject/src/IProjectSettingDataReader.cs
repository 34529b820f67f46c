/*
 * Reads project settings asynchronously from a root and project file into a result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;
internal interface IProjectSettingDataReader
{
    Task<ProjectDataReadingResult> ReadAsync(string projectRoot, string projectFile, CancellationToken cancellationToken);
}
