/*
 * Serializes the panel layout held in the project display-state vault into
 * .layout/panellayout.json under the given root, which ProjectDataWriter passes as its temporary
 * directory. The .layout folder is created as hidden when absent, and ProjectDataWriter copies
 * those attributes onto the matching folder when it moves the tree into the project root. Failures
 * while creating the folder or writing the file are caught: cancellation sets IsCanceled, and any
 * other exception becomes a warning.
 */
using System.IO.Abstractions;

using Galvolix.CommonUtilities.IO.Abstractions;
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;

using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using Design.ORiN3.Configurator.Model.Project;

namespace ORiN3.Configurator.Model.Project;

/// <summary>
/// プロジェクトのパネル配置情報ファイルを書き出すクラスを表します。
/// </summary>
internal class ProjectDisplayStateDataWriter : IProjectDisplayStateDataWriter
{
    private readonly IFileSystem _fileSystem;

    private readonly IFileWriter _fileWriter;

    private readonly IProjectsVault _projectsVault;

    private readonly IProjectDisplayStateDataGetterCreator _projectDisplayStateDataGetterCreator;

    private const string DisplayStateDataFolderName = ".layout";

    private const string DisplayStateDataFileName = "panellayout.json";

    /// <summary>
    /// <see cref="ProjectDisplayStateDataWriter"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="fileSystem"><see cref="IFileSystem"/> インスタンス</param>
    /// <param name="fileWriter"><see cref="IFileWriter"/> インスタンス</param>
    /// <param name="projectsVault"><see cref="IProjectsVault"/> インスタンス</param>
    /// <param name="projectDisplayStateDataGetterCreator"><see cref="IProjectDisplayStateDataGetterCreator"/> インスタンス</param>
    public ProjectDisplayStateDataWriter(
        IFileSystem fileSystem,
        IFileWriter fileWriter,
        IProjectsVault projectsVault,
        IProjectDisplayStateDataGetterCreator projectDisplayStateDataGetterCreator)
    {
        _fileSystem = fileSystem;
        _fileWriter = fileWriter;
        _projectsVault = projectsVault;
        _projectDisplayStateDataGetterCreator = projectDisplayStateDataGetterCreator;
    }

    /// <summary>
    /// プロジェクトのパネル配置情報ファイルを書き出します。
    /// </summary>
    /// <param name="projectRoot">プロジェクトのルートディレクトリのパス</param>
    /// <param name="cancellationToken">キャンセル通知を受信する <see cref="CancellationToken"/></param>
    /// <returns>エラーのリストが格納された <see cref="ProjectDataWritingResult"/> インスタンス</returns>
    public async Task<ProjectDataWritingResult> WriteAsync(string projectRoot, CancellationToken cancellationToken)
    {
        var dataGetter = _projectDisplayStateDataGetterCreator.CreateProjectDisplayStateElemGetter(_projectsVault.GetProjectDisplayStateVault());
        var dataFile = _fileSystem.Path.Combine(projectRoot, DisplayStateDataFolderName);
        var dataDir = _fileSystem.DirectoryInfo.New(dataFile);
        var filePath = _fileSystem.Path.Combine(dataFile, DisplayStateDataFileName);

        var result = new ProjectDataWritingResult();
        try
        {
            // Hidden is set only when the folder is created here, and the assignment replaces all
            // of its attributes with Hidden alone; an existing folder is left unchanged.
            if (!dataDir.Exists)
            {
                await dataDir.SafeCreateAsync().ConfigureAwait(false);
                dataDir.Attributes = FileAttributes.Hidden;
            }
            await _fileWriter.WriteAsync(filePath, dataGetter, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Any OperationCanceledException, including one from the timeout on the linked token
            // that ProjectDataWriter passes in, marks the result canceled instead of adding a
            // notification.
            result.IsCanceled = true;
        }
        catch (Exception ex)
        {
            // Recorded at Warning level, which HasError does not count, so on its own it does not
            // mark the write as failed.
            result.Notifications.Add(NotificationLevel.Warning, $"Cannot write panel layout data. {ex.Message}");
        }
        return result;
    }
}
