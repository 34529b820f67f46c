/*
 * Reads the panel layout file .layout/panellayout.json under a project root into a result whose
 * OnApplied action, run later by Apply, updates the project display-state vault. Reading and
 * applying are split: the vault is not touched until Apply, and each path through ReadAsync
 * registers an action. A successful read applies the parsed dock states and the creation time.
 * Cancellation, a missing file or directory, or any other caught failure registers a reset of the
 * dock states instead, and the catch paths add at most a warning.
 */
using System.IO.Abstractions;

using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;

using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using Design.ORiN3.Configurator.Model.Project;

using Microsoft.Extensions.Logging;

using Environment = System.Environment;
using FileNotFoundException = System.IO.FileNotFoundException;
using IOException = System.IO.IOException;

namespace ORiN3.Configurator.Model.Project;

/// <summary>
/// プロジェクトのパネル配置情報ファイルを読み込むクラスを表します。
/// </summary>
internal class ProjectDisplayStateDataReader : DataReaderBase, IProjectDisplayStateDataReader
{
    private readonly ILogger<ProjectDisplayStateDataReader> _logger;

    private readonly IFileSystem _fileSystem;

    private readonly IFileReader _fileReader;

    private readonly IProjectsVault _projectsVault;

    private readonly IProjectDisplayStateDataSetterCreator _displayStateDataSetterCreator;

    private readonly IDockingDataCreator _dockingDataCreator;

    private const string DisplayStateFolderName = ".layout";

    private const string ProjectDisplayStateFileName = "panellayout.json";

    /// <summary>
    /// <see cref="ProjectDisplayStateDataReader"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="logger"><see cref="ILogger{TCategoryName}"/> インスタンス</param>
    /// <param name="fileSystem"><see cref="IFileSystem"/> インスタンス</param>
    /// <param name="fileReader"><see cref="IFileReader"/> インスタンス</param>
    /// <param name="projectsVault"><see cref="IProjectsVault"/> インスタンス</param>
    /// <param name="displayStateDataSetterCreator"><see cref="IProjectDisplayStateDataSetterCreator"/> インスタンス</param>
    /// <param name="dockingDataCreator"><see cref="IDockingDataCreator"/> インスタンス</param>
    public ProjectDisplayStateDataReader(
        ILogger<ProjectDisplayStateDataReader> logger,
        IFileSystem fileSystem,
        IFileReader fileReader,
        IProjectsVault projectsVault,
        IProjectDisplayStateDataSetterCreator displayStateDataSetterCreator,
        IDockingDataCreator dockingDataCreator)
    {
        _logger = logger;
        _fileSystem = fileSystem;
        _fileReader = fileReader;
        _projectsVault = projectsVault;
        _displayStateDataSetterCreator = displayStateDataSetterCreator;
        _dockingDataCreator = dockingDataCreator;
    }

    /// <summary>
    /// プロジェクトのパネル配置情報ファイルを読み込みます。
    /// </summary>
    /// <param name="projectRoot">プロジェクトのルートディレクトリのパス</param>
    /// <param name="cancellationToken">キャンセル通知を受信する <see cref="CancellationToken"/></param>
    /// <returns>
    /// 警告が格納された <see cref="ProjectDataReadingResult"/> インスタンス
    /// <para>プロジェクトファイルの存在しないバージョンを対象としているため、パネル配置情報ファイルもなくエラーにはならない。</para>
    /// </returns>
    public async Task<ProjectDataReadingResult> ReadAsync(string projectRoot, CancellationToken cancellationToken)
    {
        // データ読込
        var dataSetter = _displayStateDataSetterCreator.CreateProjectDisplayStateElemSetter();
        // Example: projectRoot <root> gives <root>/.layout/panellayout.json.
        var filePath = _fileSystem.Path.Combine(projectRoot, DisplayStateFolderName, ProjectDisplayStateFileName);
        var result = new ProjectDataReadingResult();
        try
        {
            // Fills dataSetter from the file; a failure here or in the version check below jumps
            // to the handlers, so the success action is never attached.
            await (_fileReader.ReadAsyncWithHashComparison(filePath, dataSetter, cancellationToken).ConfigureAwait(false));

            CheckFileVersion(dataSetter, result, ProjectDisplayStateFileName);

            // 読込データを反映するアクションを設定
            result.OnApplied += () =>
            {
                // Select is lazy, so CreateDockState runs only when the sequence is enumerated; a
                // failure while building or storing states, or setting the creation time, resets
                // the dock states and logs a warning.
                try
                {
                    var vault = _projectsVault.GetProjectDisplayStateVault();
                    vault.SetDockStates(dataSetter.DockItemStateElemSetters.Select(CreateDockState));
                    vault.SetCreatedDateTime(dataSetter.DataInformationElemSetter.CreatedDateTime);
                }
                catch (Exception ex)
                {
                    _projectsVault.GetProjectDisplayStateVault().ResetDockStates();
                    _logger.LogWarning("Failed to apply panel layout data.{NewLine}{Message}", Environment.NewLine, ex.Message);
                }
            };
        }
        catch (OperationCanceledException)
        {
            // Cancellation marks the result canceled without adding a notification, and still
            // schedules a reset.
            result.IsCanceled = true;

            // 読み込みなしで配置情報を初期化
            EmptyEventHandler InitializeState() => () => _projectsVault.GetProjectDisplayStateVault().ResetDockStates();
            result.OnApplied += InitializeState();
        }
        // ディレクトリが見つからない場合に発生するIOExceptionはここでキャッチする
        // DirectoryNotFoundXxxException が IOException であることを明確にするため switch 式でなくパターンフィルターで処理する
        catch (IOException ex) when (ex is DirectoryNotFoundException or FileNotFoundException)
        {
            // data directory が存在しない場合の処理
            _logger.LogInformation(ex.Message);

            // 読み込みなしで配置情報を初期化
            EmptyEventHandler InitializeState() => () => _projectsVault.GetProjectDisplayStateVault().ResetDockStates();
            result.OnApplied += InitializeState();
        }
        catch (Exception ex)
        {
            // 読込エラー情報保持
            result.Notifications.Add(NotificationLevel.Warning, Helper.BuildExceptionMessage(filePath, ex));

            // 読み込みなしで配置情報を初期化
            EmptyEventHandler InitializeState() => () => _projectsVault.GetProjectDisplayStateVault().ResetDockStates();
            result.OnApplied += InitializeState();
        }
        return result;
    }

    /// <summary>
    /// Rebuilds one dock state from its stored element: the view-model type is resolved from its
    /// stored name with Type.GetType, the data-id and show-action elements are converted first, and
    /// column information is attached after creation.
    /// </summary>
    private IDockState CreateDockState(IDockStateElemSetter setter)
    {
        var viewModelType = Type.GetType(setter.ViewModelType)!;

        var dockState = _dockingDataCreator.CreateDockState(
            viewModelType,
            setter.Id,
            setter.TargetId,
            [.. setter.DataIdInformationElemSetters.Select(CreateDataIdInformation)],
            setter.DockPosition,
            CreateShowActionData(setter.ShowActionDataElemSetter),
            setter.SelectedType);
        dockState.SetColumnInformations([.. setter.ColumnInformationElemSetters.Select(CreateColumnInformation)]);
        return dockState;
    }

    private IDataIdInformation CreateDataIdInformation(IDataIdInformationElemSetter setter)
    {
        // Each data-id entry is resolved the same way, from a stored type name plus its id.
        var type = Type.GetType(setter.Type)!;
        return _dockingDataCreator.CreateDataIdInformation(type, setter.Id);
    }

    /// <summary>
    /// Passes every stored show-action field to the creator unchanged.
    /// </summary>
    private IShowActionData CreateShowActionData(IShowActionDataElemSetter setter)
        => _dockingDataCreator.CreateShowActionData(
            setter.Type,
            setter.Source,
            setter.DockPosition,
            setter.ShowMethod,
            setter.Target,
            setter.Side,
            setter.Size,
            setter.SizeType,
            setter.Top,
            setter.Left,
            setter.Height,
            setter.Width,
            setter.FloatingGroupNo,
            setter.Index,
            setter.IsAutoHide);

    /// <summary>
    /// Column entries carry only index, size type and width.
    /// </summary>
    private IColumnInformation CreateColumnInformation(IColumnInformationElemSetter setter)
        => _dockingDataCreator.CreateColumnInformation(setter.Index, setter.SizeType, setter.Width);
}
