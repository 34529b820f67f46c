/*
 * Tracks which project file the application works on and moves it between the new, loaded and
 * saved states. Loading takes a .lock file in the project directory before reading through the
 * injected reader, and saving goes through the injected writer. Neither switches the current
 * project itself. Each attaches callbacks to the returned result, and the caller's Apply, Fail or
 * Cancel decides whether the project is adopted, unlocked or dropped from the recently used list.
 * Clear swaps a fresh empty project into the vault.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using Design.ORiN3.Configurator.Model.Project;
using Microsoft.Extensions.Logging;
using Design.ORiN3.Configurator.Model.Project.Messages;
using ORiN3.Configurator.Model.Project.Properties;
using System.IO.Abstractions;

namespace ORiN3.Configurator.Model.Project;

using Galvolix.CommonUtilities.IO.Abstractions;

internal class ProjectDataHandler : IProjectDataHandler
{
    #region Fields

    private readonly IMessenger _messenger;

    private readonly ILogger _logger;

    private readonly IFileSystem _fileSystem;

    private readonly IAppStateVault _appStateVault;

    private readonly IProjectsVault _projectsVault;

    private readonly IProjectDataFactory _projectDataFactory;

    private readonly IProjectDataReader _projectDataReader;

    private readonly IProjectDataWriter _projectDataWriter;

    #endregion
    #region Constructors

    public ProjectDataHandler(
        IMessenger messenger,
        ILogger<ProjectDataHandler> logger,
        IFileSystem fileSystem,
        IAppStateVault appStateVault,
        IProjectsVault projectsVault,
        IProjectDataFactory projectDataFactory,
        IProjectDataReader projectDataReader,
        IProjectDataWriter projectDataWriter
    )
    {
        _messenger = messenger;
        _logger = logger;
        _fileSystem = fileSystem;
        _appStateVault = appStateVault;
        _projectsVault = projectsVault;
        _projectDataFactory = projectDataFactory;
        _projectDataReader = projectDataReader;
        _projectDataWriter = projectDataWriter;
        // Starts in the new state, with no root or file, until a load or save result is applied.
        IsNew = true;
    }

    #endregion
    #region IProjectDataHandler members

    /// <summary>
    /// When IsNew is false, ProjectRoot, ProjectFile and ProjectFilePath are treated as non-null by
    /// nullable analysis.
    /// </summary>
    [MemberNotNullWhen(false, nameof(ProjectRoot), nameof(ProjectFile), nameof(ProjectFilePath))]
    public bool IsNew { get; private set; }

    public bool IsSaved => !_projectsVault.IsUpdated;

    [MemberNotNullWhen(true, nameof(ProjectRoot))]
    private bool IsRootExists => !IsNew && _fileSystem.Directory.Exists(ProjectRoot);

    public string? ProjectRoot { get; private set; }

    private string? ProjectFile { get; set; }

    private string ProjectFilePath =>
        IsNew ? throw new InvalidOperationException() : _fileSystem.Path.Combine(ProjectRoot, ProjectFile);

    public void Clear()
    {
        // The old project leaves the vault before the new one is added. The new one gets a
        // workspace with ORiN3 objects and becomes current before listeners are notified.
        var projectData = _projectDataFactory.Create();
        _projectsVault.RemoveProject(_projectsVault.GetCurrentProject().Id);
        _projectsVault.AddProject(projectData);
        var workspaceData = _projectsVault.CreateWorkspace(projectData.Id);
        _projectsVault.CreateORiN3Objects(workspaceData.Id);
        _projectsVault.ChangeCurrentProject(projectData.Id);
        _messenger.Send(new NewProjectCreatedMessage());
        // Releases the previous project's lock and returns to the new state with no root or file.
        UnsetProject();
    }

    public void Close()
    {
        UnlockCurrent();
    }

    public async Task<IProjectDataReadingResult> LoadProjectAsync(string projectFilePath,
        CancellationToken cancellationToken)
    {
        _logger.LogInformation(Resources.LogMessage_ProjectLoad, projectFilePath);

        var projectRoot = Path.GetDirectoryName(projectFilePath) ?? throw new InvalidOperationException();
        var projectFile = Path.GetFileName(projectFilePath);
        var result = new ProjectDataReadingResult();

        // The lock is taken before any reading; each non-success case below returns an error
        // result without reading the project.
        var lockFileResult = Lock(projectFilePath);

        switch (lockFileResult.Result)
        {
        case LockFileResultType.AlreadyLocked:
        case LockFileResultType.LockedByOwnFile:
        {
            result.Notifications.Add(NotificationLevel.Error, Resources.Message_ProjectCannotUse);
            return result;
        }
        case LockFileResultType.FileNotFound:
        {
            result.Notifications.Add(NotificationLevel.Error, Resources.Message_ProjectNotFound);
            // The missing path is removed from the recently used list only if the caller later
            // calls Fail on this result.
            result.OnFailed += () => { _appStateVault.RemoveRecentlyUsedProject(projectFilePath); };

            return result;
        }
        case LockFileResultType.IOError:
        {
            result.Notifications.Add(NotificationLevel.Error, lockFileResult.Exception.Message);

            return result;
        }
        case LockFileResultType.Success:
        {
            // If cancellation arrives while waiting for the reader, the reader returns a result
            // with IsCanceled set instead of throwing, and that result still gets the callbacks
            // attached below.
            result = await _projectDataReader.ReadAsync(projectRoot, projectFile, cancellationToken)
                .ConfigureAwait(false);
            return SetResultAction(result, projectRoot, projectFile);
        }
        default:
        {
            return result;
        }
        }
    }

    public async Task<IProjectDataWritingResult> SaveProjectAsync(CancellationToken cancellationToken)
    {
        // Reuses the current root and file. The null-forgiving operators assume IsNew is false, so
        // this overload fits a project that was already loaded or saved.
        return await WriteProjectAsyncInternal(ProjectRoot!, ProjectFile!, cancellationToken).ConfigureAwait(false);
    }

    public async Task<IProjectDataWritingResult> SaveProjectAsync(string projectName, string location,
        CancellationToken cancellationToken)
    {
        // For example, name "Cell" and location "work" give root work/Cell (with the platform
        // separator) and file Cell.proj; the vault's project name is changed before writing.
        var projectRoot = _fileSystem.Path.Combine(location, projectName);
        var projectFile = $"{projectName}.proj";
        _projectsVault.GetCurrentProject().Name = projectName;

        return await WriteProjectAsyncInternal(projectRoot, projectFile, cancellationToken).ConfigureAwait(false);
    }

    public async Task<IProjectDataWritingResult> SaveProjectAdditionalAsync(CancellationToken cancellationToken)
    {
        // Without an existing project directory nothing is written, and the empty result is
        // returned.
        return IsRootExists
            ? await _projectDataWriter.WriteAdditionalAsync(ProjectRoot, cancellationToken).ConfigureAwait(false)
            : IProjectDataWritingResult.Empty;
    }

    #endregion

    #region Private methods

    private async Task<IProjectDataWritingResult> WriteProjectAsyncInternal(string projectRoot, string projectFile,
        CancellationToken cancellationToken)
    {
        _logger.LogInformation(Resources.LogMessage_ProjectSave, _fileSystem.Path.Combine(projectRoot, projectFile));

        var result = await _projectDataWriter.WriteAsync(projectRoot, projectFile, cancellationToken)
            .ConfigureAwait(false);

        return SetResultAction(result, projectRoot, projectFile);
    }

    private ProjectDataReadingResult SetResultAction(ProjectDataReadingResult result,
        string projectRoot, string projectFile)
    {
        var projectFilePath = _fileSystem.Path.Combine(projectRoot, projectFile);
        // Apply adopts the project: it locks it and releases the previous one unless it is already
        // current, records the path as recently used and announces the change.
        result.OnApplied += () =>
        {
            SetProject(projectRoot, projectFile);
            _appStateVault.AddRecentlyUsedProject(projectFilePath);
            _messenger.Send(new CurrentProjectChangedMessage());
        };
        // Fail and Cancel release the lock taken in LoadProjectAsync; Fail also removes the path
        // from the recently used list.
        result.OnFailed += () =>
        {
            Unlock(projectFilePath);
            _appStateVault.RemoveRecentlyUsedProject(projectFilePath);
        };
        result.OnCanceled += () =>
        {
            Unlock(projectFilePath);
        };
        return result;
    }

    private ProjectDataWritingResult SetResultAction(ProjectDataWritingResult result,
        string projectRoot, string projectFile)
    {
        // Only Apply is handled for writes, so a failed or canceled write leaves the current
        // project and its lock as they were.
        result.OnApplied += () =>
        {
            SetProject(projectRoot, projectFile);
            _appStateVault.AddRecentlyUsedProject(_fileSystem.Path.Combine(projectRoot, projectFile));
            _messenger.Send(new CurrentProjectSavedMessage());
        };
        return result;
    }

    private void SetProject(string projectRoot, string projectFile)
    {
        // Applying the current root and file again does nothing, so the lock is neither taken nor
        // released twice.
        if (projectRoot.Equals(ProjectRoot) && projectFile.Equals(ProjectFile))
            return;

        // The new path is locked before the old one is released. UnlockCurrent finds the old path
        // through ProjectRoot and ProjectFile, so those may change only after it runs.
        Lock(_fileSystem.Path.Combine(projectRoot, projectFile));
        UnlockCurrent();
        IsNew = false;
        ProjectRoot = projectRoot;
        ProjectFile = projectFile;
    }

    private void UnsetProject()
    {
        UnlockCurrent();
        IsNew = true;
        ProjectRoot = null;
        ProjectFile = null;
    }

    private ILockFileResult Lock(string projectFilePath)
    {
        var projectFile = _fileSystem.FileInfo.New(projectFilePath);
        using var locker = new LockFileUtil(_fileSystem, GetLockFileName(projectFile));
        return locker.LockFile(projectFile);
    }

    private void UnlockCurrent()
    {
        if (IsRootExists)
        {
            Unlock(ProjectFilePath);
        }
    }

    private void Unlock(string projectFilePath)
    {
        var projectFile = _fileSystem.FileInfo.New(projectFilePath);
        // DeleteLockFileIfEmpty is set only when unlocking; a failed unlock is logged as a warning
        // and not reported to the caller.
        using var locker = new LockFileUtil(_fileSystem, GetLockFileName(projectFile)) { DeleteLockFileIfEmpty = true };
        if (locker.UnlockFile(projectFile).Result != UnlockFileResultType.Success)
        {
            _logger.LogWarning(Resources.LogMessage_ProjectUnlockFailed);
        }
    }

    private IFileInfo GetLockFileName(IFileInfo projectFile)
    {
        var dir = projectFile.DirectoryName;
        return _fileSystem.FileInfo.New(_fileSystem.Path.Combine(dir, ".lock"));
    }
    #endregion
}
