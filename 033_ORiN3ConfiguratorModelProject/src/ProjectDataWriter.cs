/*
 * Writes a project's data by running the writers concurrently into a randomly named temporary
 * directory inside the project root, then moving that tree over the root. The full write runs the
 * setting writer (given the project file), the monitoring writer and the display-state writer; the
 * additional write runs only the last two. A single-slot semaphore makes writes on one instance
 * take turns through the write and lock-check phase, bounded by a configured timeout. A result
 * with no error and no cancellation is moved into the root with overwrite; otherwise the temporary
 * tree is deleted and nothing is moved.
 */
using System.IO.Abstractions;
using Design.ORiN3.Configurator.Model.Project;
using Microsoft.Extensions.Configuration;

using CancellationTokenSource = System.Threading.CancellationTokenSource;
using ObjectDisposedException = System.ObjectDisposedException;

namespace ORiN3.Configurator.Model.Project;

/// <summary>
/// プロジェクトデータの書出を行うクラスを表します。
/// </summary>
internal class ProjectDataWriter : IProjectDataWriter, IDisposable
{
    private readonly IFileSystem _fileSystem;

    private readonly IProjectSettingDataWriter _projectSettingDataWriter;

    private readonly IProjectDisplayStateDataWriter _displayStateDataWriter;

    private readonly IProjectMonitoringDataWriter _projectMonitoringDataWriter;

    /// <summary>
    /// Held from the start of the writers through the lock check, so concurrent calls on this
    /// instance run one after another; it is released before the move or delete.
    /// </summary>
    private readonly SemaphoreSlim _semaphore;

    /// <summary>
    /// Set once by Dispose; afterwards each call to the private WriteAsync throws
    /// ObjectDisposedException before touching the file system.
    /// </summary>
    private bool _disposedValue;

    private readonly int _timeoutMilliseconds;

    /// <summary>
    /// <see cref="ProjectDataWriter"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="fileSystem"><see cref="IFileSystem"/> インスタンス</param>
    /// <param name="configuration"><see cref="IConfiguration"/> インスタンス</param>
    /// <param name="settingDataWriter"><see cref="IProjectSettingDataWriter"/> インスタンス</param>
    /// <param name="displayStateDataWriter"><see cref="IProjectDisplayStateDataWriter"/> インスタンス</param>
    /// <param name="monitoringDataWriter"><see cref="IProjectMonitoringDataWriter"/> インスタンス</param>
    public ProjectDataWriter(
            IFileSystem fileSystem,
            IConfiguration configuration,
            IProjectSettingDataWriter settingDataWriter,
            IProjectDisplayStateDataWriter displayStateDataWriter,
            IProjectMonitoringDataWriter monitoringDataWriter)
    {
        _fileSystem = fileSystem;
        _projectSettingDataWriter = settingDataWriter;
        _displayStateDataWriter = displayStateDataWriter;
        _projectMonitoringDataWriter = monitoringDataWriter;
        _semaphore = new(1, 1);
        // Example: ProjectFileIO unset and Default set to 30000 gives 30000; neither set gives
        // 60000. The value is applied per call to the linked token source.
        _timeoutMilliseconds =
            configuration.GetValue<int?>("Application:TimeoutMilliseconds:ProjectFileIO") ??
            configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? 60000;
    }

    /// <summary>
    /// アプリケーション リソースを使用しているすべてのリソースを解放します。
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// アプリケーション リソースを使用しているアンマネージド リソースを解放します。
    /// </summary>
    /// <param name="disposing">マネージド リソースおよびアンマネージド リソースを共に解放するには true、アンマネージド リソースだけを解放するには false</param>
    /// <remarks>
    /// デストラクタから呼び出された場合に disposing に false が入力されます。
    /// </remarks>
    protected virtual void Dispose(bool disposing)
    {
        // A repeated Dispose returns here, so the semaphore is disposed at most once; with
        // disposing false only the flag is set.
        if (_disposedValue) return;
        if (disposing)
        {
            _semaphore.Dispose();
        }
        _disposedValue = true;
    }

    /// <summary>
    /// プロジェクトにファイルを書き出します。
    /// </summary>
    /// <param name="projectRoot">プロジェクトのルートディレクトリのパス</param>
    /// <param name="projectFile">書き出すプロジェクトファイル</param>
    /// <param name="cancellationToken">キャンセル通知を受信する <see cref="CancellationToken"/></param>
    /// <returns>エラーのリストが格納された <see cref="ProjectDataWritingResult"/> インスタンス</returns>
    public async Task<ProjectDataWritingResult> WriteAsync(string projectRoot, string projectFile, CancellationToken cancellationToken)
        => await WriteAsync(projectRoot, (tempDirPath, linkedCancellationToken) =>
        [
            _projectSettingDataWriter.WriteAsync(tempDirPath, projectFile, linkedCancellationToken),
            _projectMonitoringDataWriter.WriteAsync(tempDirPath, linkedCancellationToken),
            _displayStateDataWriter.WriteAsync(tempDirPath, linkedCancellationToken)
        ], cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// プロジェクトに追加のファイルを書き出します。
    /// </summary>
    /// <param name="projectRoot">プロジェクトのルートディレクトリのパス</param>
    /// <param name="cancellationToken">キャンセル通知を受信する <see cref="CancellationToken"/></param>
    /// <returns>エラーのリストが格納された <see cref="ProjectDataWritingResult"/> インスタンス</returns>
    public async Task<ProjectDataWritingResult> WriteAdditionalAsync(string projectRoot, CancellationToken cancellationToken)
        => await WriteAsync(projectRoot, (tempDirPath, linkedCancellationToken) =>
        [
            _projectMonitoringDataWriter.WriteAsync(tempDirPath, linkedCancellationToken),
            _displayStateDataWriter.WriteAsync(tempDirPath, linkedCancellationToken)
        ], cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Shared by both public writes: writeAction gets the temporary path and the linked token and
    /// returns the writer tasks, which start when it is invoked and so run concurrently.
    /// </summary>
    private async Task<ProjectDataWritingResult> WriteAsync(
        string projectRoot,
        Func<string/* tempDirPath */, CancellationToken, IEnumerable<Task<ProjectDataWritingResult>>> writeAction,
        CancellationToken cancellationToken)
    {
        ThrowIfDisposed();

        var result = new ProjectDataWritingResult();

        // The random name places the temporary tree under projectRoot, and its relative paths are
        // later mapped back onto projectRoot.
        var tempDirPath = _fileSystem.Path.Combine(projectRoot, _fileSystem.Path.GetRandomFileName());
        var projectTempDir = _fileSystem.DirectoryInfo.New(tempDirPath);
        var projectRootDir = _fileSystem.DirectoryInfo.New(projectRoot);

        using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The timer starts before the semaphore wait, so time spent queued behind another write
        // counts against the timeout.
        linkedTokenSource.CancelAfter(_timeoutMilliseconds);

        // Only the caller's token bounds the wait; if it is canceled here the exception leaves the
        // method before the try, with nothing created and the semaphore not held.
        await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            projectTempDir.Create();

            // 各書出処理を一時ディレクトリを対象に実行
            // 実行完了は結果の集約から得られるため集約の前処理で全完了を待つ
            result = await Helper.MergeResultsAsync(writeAction.Invoke(tempDirPath, linkedTokenSource.Token)).ConfigureAwait(false);

            // ファイル移動前にファイル移動先のファイルがロックされていないことを確認
            foreach (var sourceFile in projectTempDir.EnumerateFiles("*", SearchOption.AllDirectories))
            {
                try
                {
                    var relativePath = _fileSystem.Path.GetRelativePath(projectTempDir.FullName, sourceFile.FullName);
                    // Example: <root>/<tmp>/.layout/panellayout.json has relative path
                    // .layout/panellayout.json and maps to <root>/.layout/panellayout.json.
                    var file = _fileSystem.Path.Combine(projectRoot, relativePath);
                    if (File.Exists(file))
                    {
                        // Opening an existing target with read-write access and closing it at once
                        // only probes it; if another handle blocks that access, the open throws.
                        using (_fileSystem.FileStream.New(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite)) { };
                    }
                }
                catch (Exception ex)
                {
                    result.Notifications.Add(NotificationLevel.Error, ex.Message);
                    // Rethrowing stops at the first blocked target; the outer handler records it,
                    // and the resulting error makes the temporary tree be deleted rather than
                    // moved.
                    throw;
                }
            }
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // Only cancellation from the caller's token counts as canceled; an
            // OperationCanceledException caused by the timeout falls to the next handler and is
            // recorded as an error.
            result.IsCanceled = true;
        }
        catch (Exception ex)
        {
            result.Notifications.Add(NotificationLevel.Error, ex.Message);
        }
        finally
        {
            // Released before the move or delete below, so those steps run outside the semaphore.
            _semaphore.Release();
        }

        // HasError counts only Error-level notifications, so a result holding only warnings is
        // still moved.
        if (result.IsCanceled || result.HasError)
        {
            if (projectTempDir.Exists)
            {
                projectTempDir.Delete(true);
            }
        }
        else
        {
            // Exceptions thrown while moving are not caught here and reach the caller.
            MoveAll(projectTempDir, projectRootDir);
        }

        return result;
    }

    /// <summary>
    /// Subdirectories go first, then files, and the source is deleted non-recursively last, which
    /// needs it to be empty by then.
    /// </summary>
    private void MoveAll(IDirectoryInfo source, IDirectoryInfo dest)
    {
        MoveDirectories(source, dest);

        MoveFiles(source, dest);

        source.Delete();
    }

    private void MoveDirectories(IDirectoryInfo source, IDirectoryInfo dest)
    {
        // Subdirectories are processed in parallel, each recursive MoveAll emptying and deleting
        // its own source. Example: <tmp>/.layout becomes <root>/.layout, its attributes are
        // copied, panellayout.json is moved in and <tmp>/.layout is removed.
        System.Threading.Tasks.Parallel.ForEach(source.EnumerateDirectories(), sourceDirectory =>
        {
            // サブフォルダを作成しファイル属性を適用
            var subDirectory = _fileSystem.Directory.CreateDirectory(Path.Combine(dest.FullName, sourceDirectory.Name));
            // CreateDirectory returns an existing directory as is, so an existing target's
            // attributes are replaced by the source's.
            subDirectory.Attributes = sourceDirectory.Attributes;

            // サブフォルダ内のファイル・フォルダなどを移動
            MoveAll(sourceDirectory, subDirectory);
        });
    }

    private static void MoveFiles(IDirectoryInfo source, IDirectoryInfo dest)
    {
        // Files are moved in parallel, and a target file of the same name is overwritten.
        System.Threading.Tasks.Parallel.ForEach(source.EnumerateFiles(), sourceFile =>
        {
            // 既存ファイルは上書き
            sourceFile.MoveTo(Path.Combine(dest.FullName, sourceFile.Name), overwrite: true);
        });
    }

    [System.Diagnostics.StackTraceHidden]
    private void ThrowIfDisposed()
    {
        ObjectDisposedException.ThrowIf(_disposedValue, typeof(ProjectDataHandler));
    }
}
