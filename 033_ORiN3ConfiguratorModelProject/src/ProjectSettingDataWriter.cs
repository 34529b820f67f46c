/*
 * Saves project settings as three files under a project root: the project file itself, plus
 * ws/o3.json and ws/o3tree.json, each filled by its own data getter through the injected file
 * writer. WriteAsync starts all three writes before awaiting any and merges their results into
 * one. Failures are not thrown: each write turns an exception into an Error notification tagged
 * with the file path, and cancellation into IsCanceled, so one failed file does not stop the
 * others.
 */
using Design.ORiN3.Configurator.Model.Project;
using System;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Persistence;
using PersistenceProjectElem = Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ProjectElem;
using PersistenceORiN3ObjectsDataElem = Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects.ORiN3ObjectsDataElem;
using PersistenceORiN3ObjectsTreeElem = Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects.ORiN3ObjectsTreeElem;

namespace ORiN3.Configurator.Model.Project;

internal class ProjectSettingDataWriter : IProjectSettingDataWriter
{
    private readonly IFileSystem fileSystem;
    private readonly IFileWriter fileWriter;
    private readonly IProjectsVault projectsVault;
    /// <summary>
    /// The getter type arguments must be enum structs, matching the constraint on the generic write
    /// methods.
    /// </summary>
    private readonly IDataGetter<PersistenceProjectElem> projectElemGetter;
    private readonly IDataGetter<PersistenceORiN3ObjectsDataElem> orin3ObjectsDataGetter;
    private readonly IDataGetter<PersistenceORiN3ObjectsTreeElem> orin3ObjectsTreeGetter;

    public ProjectSettingDataWriter(
        IFileSystem fileSystem,
        IFileWriter fileWriter,
        IProjectsVault projectsVault,
        IDataGetter<PersistenceProjectElem> projectElemGetter,
        IDataGetter<PersistenceORiN3ObjectsDataElem> orin3ObjectsDataGetter,
        IDataGetter<PersistenceORiN3ObjectsTreeElem> orin3ObjectsTreeGetter)
    {
        this.fileSystem = fileSystem;
        this.fileWriter = fileWriter;
        this.projectsVault = projectsVault;
        this.projectElemGetter = projectElemGetter;
        this.orin3ObjectsDataGetter = orin3ObjectsDataGetter;
        this.orin3ObjectsTreeGetter = orin3ObjectsTreeGetter;
    }

    /// <summary>
    /// Calling the three methods while building the array starts every write before any is awaited,
    /// so they can run concurrently; the merge then waits for all of them.
    /// </summary>
    public async Task<ProjectDataWritingResult> WriteAsync(string projectRoot, string projectFile, CancellationToken cancellationToken)
    {
        var tasks = new Task<ProjectDataWritingResult>[]
        {
            WriteProjectFileAsync(projectRoot, projectFile, cancellationToken),
            WriteORiN3ObjectsDataFileAsync(projectRoot, cancellationToken),
            WriteORiN3ObjectsTreeFileAsync(projectRoot, cancellationToken),
        };

        return await Helper.MergeResultsAsync(tasks).ConfigureAwait(false);
    }

    private async Task<ProjectDataWritingResult> WriteProjectFileAsync(string projectRoot, string projectFile, CancellationToken cancellationToken)
    {
        projectsVault.GetCurrentProject();
        // The project file path is projectRoot joined with projectFile, so root /proj and file
        // p.json give /proj/p.json.
        string projectFilePath = fileSystem.Path.Combine(projectRoot, projectFile);

        return await WriteAsync(projectFilePath, projectElemGetter, cancellationToken).ConfigureAwait(false);
    }

    private async Task<ProjectDataWritingResult> WriteORiN3ObjectsDataFileAsync(string projectRoot, CancellationToken cancellationToken)
    {
        return await WriteORiN3ObjectsFileAsync(projectRoot, "o3.json", orin3ObjectsDataGetter, cancellationToken).ConfigureAwait(false);
    }

    private async Task<ProjectDataWritingResult> WriteORiN3ObjectsTreeFileAsync(string projectRoot, CancellationToken cancellationToken)
    {
        return await WriteORiN3ObjectsFileAsync(projectRoot, "o3tree.json", orin3ObjectsTreeGetter, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Shared by the two object-file writers: it ensures the ws subfolder exists, then writes the
    /// named file inside it, so root /proj and o3tree.json give /proj/ws/o3tree.json.
    /// </summary>
    private async Task<ProjectDataWritingResult> WriteORiN3ObjectsFileAsync<T>(string projectRoot, string fileName, IDataGetter<T> dataGetter, CancellationToken cancellationToken)
        where T : struct, Enum
    {
        string directory = fileSystem.Path.Combine(projectRoot, "ws");
        string filePath = fileSystem.Path.Combine(directory, fileName);

        try
        {
            // If the folder cannot be created, the file write is skipped and only an Error
            // notification, prefixed with the full file path, is returned.
            fileSystem.Directory.CreateDirectory(directory);
        }
        catch (Exception e)
        {
            var result = new ProjectDataWritingResult();
            result.Notifications.Add(NotificationLevel.Error, $"[{filePath}] {e.Message}");
            return result;
        }

        return await WriteAsync(filePath, dataGetter, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Writes one file and turns the outcome into a result: cancellation sets IsCanceled with no
    /// notification, any other exception adds one Error notification in the form [path] message,
    /// and success leaves the result empty.
    /// </summary>
    private async Task<ProjectDataWritingResult> WriteAsync<T>(string filePath, IDataGetter<T> dataGetter, CancellationToken cancellationToken)
        where T : struct, Enum
    {
        var result = new ProjectDataWritingResult();

        try
        {
            await fileWriter.WriteAsync(filePath, dataGetter, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // 中止操作
            result.IsCanceled = true;
        }
        catch (Exception e)
        {
            result.Notifications.Add(NotificationLevel.Error, $"[{filePath}] {e.Message}");
        }

        return result;
    }
}
