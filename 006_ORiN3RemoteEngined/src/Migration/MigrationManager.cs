/*
 * Brings the configuration directory for a target version up to date under the setting root.
 * MigrateAsyncCore first validates any existing target directory, and if that fails it moves the
 * directory aside under a timestamped broken name. It then looks downward for the newest lower
 * minor version whose directory validates. DoMigrationsAsync copies that version into a scratch
 * .tmp directory, runs each step's converter, validates the result and moves it into place. The
 * per-version validators, copy helpers and converters all come from one dictionary read at
 * construction, and MigrateAsync reports the outcome through a MigrationResult that it also logs.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.Abstractions;
using Galvolix.Logging;
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Loggers;
using ORiN3.RemoteEngined.Migration.Ver1_0;

namespace ORiN3.RemoteEngined.Migration;

internal class MigrationManager : IMigrationManager
{
    private readonly IFileSystem _fileSystem;
    private readonly IDirectoryContentsBackoupHelper _backupHelper;
    private readonly IDefaultCopyHelperForMigrationFactory _defaultCopyHelperForMigrationFactory;
    private readonly IDirectoryInfo _rootDirectory;
    /// <summary>
    /// Keyed by MigrationVersion. The validator of key N checks a directory at N, the copy helper
    /// of N copies out of a source at N, and the converter of N runs during the step from N to N+1.
    /// </summary>
    private readonly IReadOnlyDictionary<MigrationVersion, IDirectoryMigrationHelper> _fileMigrationHelpers;

    public MigrationManager
    (
        IFileSystem fileSystem,
        ILocalFileSupplier localFileSupplier,
        IDirectoryMigrationHelpersProvider fileMigrationHelpersProvider,
        IDirectoryContentsBackoupHelper backupHelper,
        IDefaultCopyHelperForMigrationFactory defaultCopyHelperForMigrationFactory
    )
    {
        _fileSystem = fileSystem;
        _backupHelper = backupHelper;
        _defaultCopyHelperForMigrationFactory = defaultCopyHelperForMigrationFactory;
        // The provider builds a new dictionary on each read of Helpers. It is read once here, so
        // the same helper instances serve every migration run of this manager.
        _fileMigrationHelpers = fileMigrationHelpersProvider.Helpers;
        // The root path is wrapped again through the injected IFileSystem, so every later path
        // lookup, existence check and move goes through that abstraction.
        _rootDirectory = fileSystem.DirectoryInfo.New(localFileSupplier.GetSettingRootDirectory().FullName);
    }

    public async Task<MigrationResult> MigrateAsync(MigrationVersion targetVersion, CancellationToken cancellationToken)
    {
        var result = await MigrateAsyncCore(targetVersion, cancellationToken).ConfigureAwait(false);

        // Both flags can be set in one run, for example when a corrupted target was moved aside
        // and the migration after it then failed, so each one is logged separately.
        if (result.TargetCorrupted)
        {
            // SourceMinor holds the whole version string, such as "1.1". It is still null when no
            // source was found or the run stopped before migrating, hence the N/A fallback.
            GalvolixLogger.LogError(
                "[CONFIG_TARGET_CORRUPTED] appVersion={appVersion} sourceMinor={sourceMinor} reason={reason}",
                $"{targetVersion.Major}.{targetVersion.Minor}",
                result.SourceMinor ?? "N/A",
                result.TargetCorruptedReason ?? string.Empty
            );
        }
        if (result.MigrationFailed)
        {
            GalvolixLogger.LogError(
                "[CONFIG_MIGRATION_FAILED] appVersion={appVersion} sourceMinor={sourceMinor} reason={reason}",
                $"{targetVersion.Major}.{targetVersion.Minor}",
                result.SourceMinor ?? "N/A",
                result.MigrationFailedReason ?? string.Empty
            );
        }

        return result;
    }

    private async Task<MigrationResult> MigrateAsyncCore(MigrationVersion targetVersion, CancellationToken cancellationToken)
    {
        // A result with no flags set means one of two things: the existing target already
        // validated, or no valid source existed and only an empty target was prepared. A
        // successful migration also fills SourceMinor.
        var result = new MigrationResult();
        GalvolixLogger.LogInformation("Migration start. [Target version={version}]", targetVersion);

        var targetDir = GetTargetDir(targetVersion);

        // 事前バリデーション
        if (targetDir.Exists)
        {
            ValidationResult validationResult;
            // A target version with no registered helper cannot be validated. Its existing
            // directory is therefore treated as Broken and moved aside, just like one that failed
            // validation.
            if (this._fileMigrationHelpers.TryGetValue(targetVersion, out var helper))
            {
                validationResult = await helper.Validator.ValidateAsync(targetDir, cancellationToken).ConfigureAwait(false);
                
                if (validationResult.Result == ValidationResultType.Ok)
                {
                    GalvolixLogger.LogInformation("Validation ok. No need to migrate.");
                    return result;
                }
            }
            else
            {
                GalvolixLogger.LogError("No validator {version}", targetVersion);
                validationResult = new ValidationResult(ValidationResultType.Broken, $"No validator registered for version {targetVersion}");
            }

            // 破損検出: 退避を試行
            result.TargetCorrupted = true;
            result.TargetCorruptedReason = validationResult.Message;
            bool evacuated = false;
            // Up to five tries. The broken directory name carries the UTC time to the millisecond,
            // so if that name is already taken the loop waits 100 ms to get a new timestamp. If
            // cancellation happens during the wait, it throws out of the method.
            for (var i = 0; i < 5; i++)
            {
                var brokenDir = GetBrokenDir(targetVersion);
                if (brokenDir.Exists)
                {
                    // 退避済みの場合は待機
                    await Task.Delay(100, cancellationToken).ConfigureAwait(false);
                    continue;
                }

                try
                {
                    // Only one backup is attempted: the break below runs whether the backup
                    // succeeded or threw, so a failed backup is not retried.
                    await this._backupHelper.BackupAsync(targetDir, brokenDir, cancellationToken).ConfigureAwait(false);
                    evacuated = true;
                }
                catch (Exception ex)
                {
                    GalvolixLogger.LogError("Failed to evacuate broken directory. {message}", ex.Message);
                }

                break;
            }

            // If all five names were taken or the backup threw, the corrupted target stays where
            // it is and no migration is attempted.
            if (!evacuated)
            {
                result.MigrationFailed = true;
                result.MigrationFailedReason = "Failed to evacuate broken target directory.";
                return result;
            }
        }

        // 移行元バージョンを取得
        var sourceVersion = await this.GetSourceVersionAsync(targetVersion, cancellationToken).ConfigureAwait(false);
        // With no valid lower version, an empty target directory is created if missing. A
        // corrupted target that was moved aside ends here with TargetCorrupted set and
        // MigrationFailed clear.
        if (sourceVersion == null)
        {
            GalvolixLogger.LogInformation("No source version.");

            if (!targetDir.Exists)
            {
                // targetディレクトリを作成
                await targetDir.SafeCreateAsync().ConfigureAwait(false);
            }

            return result;
        }

        GalvolixLogger.LogInformation("The source version is {version}", sourceVersion.ToString());

        // 移行実施
        var (succeeded, failureMessage) = await this.DoMigrationsAsync(sourceVersion, targetVersion, cancellationToken).ConfigureAwait(false);
        if (succeeded)
        {
            GalvolixLogger.LogInformation("Migration succeeded.");
            result.SourceMinor = sourceVersion.ToString();
        }
        else
        {
            // DoMigrationsAsync has already removed its scratch tree on this path. An empty target
            // is then created if missing, so the target path exists even though the migration
            // failed.
            result.MigrationFailed = true;
            result.MigrationFailedReason = failureMessage;
            result.SourceMinor = sourceVersion.ToString();

            if (!targetDir.Exists)
            {
                await targetDir.SafeCreateAsync().ConfigureAwait(false);
            }
        }

        return result;
    }

    /// <summary>
    /// 指定されたバージョンのディレクトリから移行元バージョンを取得
    /// </summary>
    private async Task<MigrationVersion?> GetSourceVersionAsync(MigrationVersion targetVersion, CancellationToken cancellationToken)
    {
        // The search runs downward, within the same major, from the minor just below the target to
        // 1. It stops at the first directory that exists, has a registered helper and validates
        // Ok. For target 1.3 it tries 1.2 and then 1.1, and minor 0 is never tried.
        var minor = targetVersion.Minor - 1;
        while (minor >= 1)
        {
            var version = new MigrationVersion(targetVersion.Major, minor);
            var dir = this.GetTargetDir(version);
            // A directory for a version with no registered helper is passed over and is not taken
            // as a source.
            if (dir.Exists && this._fileMigrationHelpers.TryGetValue(version, out var helper))
            {
                var valid = await helper.Validator.ValidateAsync(dir, cancellationToken).ConfigureAwait(false);
                if (valid.Result == ValidationResultType.Ok)
                {
                    return version;
                }
            }
            minor--;
        }

        return null;
    }

    /// <summary>
    /// ディレクトリを移行する
    /// </summary>
    /// <returns>成功したらtrue、失敗したらfalse。第二戻り値は失敗時のメッセージ。</returns>
    private async Task<(bool, string)> DoMigrationsAsync(MigrationVersion sourceVersion, MigrationVersion targetVersion, CancellationToken cancellationToken)
    {
        GalvolixLogger.LogInformation("Migrating from {oldVersion} to {newVersion}.", sourceVersion, targetVersion);

        // 作業ディレクトリを作成する
        var workDir = this.GetWorkDir(targetVersion);
        // workDir is <root>/X.Y.tmp/configs, so its parent is the whole scratch tree. Each return
        // path below deletes that parent.
        var workVersionDir = workDir.Parent!;
        if (workVersionDir.Exists)
        {
            // 前回、途中で失敗している場合があるので作業ディレクトリは毎回削除して作り直し
            workVersionDir.SafeDelete(recursive: true);
        }

        workDir.SafeCreate();

        // 移行元のディレクトリをコピーする
        var sourceDir = GetTargetDir(sourceVersion);
        // The copy helper is chosen by the source version. A 1.1 source copies only its three
        // config files, a 1.2 source uses the default copier, and a version without a helper gets
        // a copier from the factory.
        var copyHelperToApply = this._fileMigrationHelpers.TryGetValue(sourceVersion, out var fileMigrationHelper)
            ? fileMigrationHelper.CopyHelper
            : this._defaultCopyHelperForMigrationFactory.Create();

        // Any copy exception is caught here, including one thrown synchronously before a task is
        // returned. It is logged, and after the scratch tree is removed it becomes a failure
        // result.
        try
        {
            await copyHelperToApply.CopyAsync(sourceDir, workDir, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            GalvolixLogger.LogError("Failed to copy files. {message}", ex.Message);
            workVersionDir.SafeDelete(recursive: true);
            return (false, $"Failed to copy from {sourceVersion}: {ex.Message}");
        }

        // 一つずつ移行する
        var minor = sourceVersion.Minor;
        while (minor < targetVersion.Minor)
        {
            var stepVersion = new MigrationVersion(sourceVersion.Major, minor);
            GalvolixLogger.LogInformation("Converting to version {version}.", stepVersion);

            // A step with no registered helper is skipped, so the working copy goes on unchanged
            // to the next step.
            if (this._fileMigrationHelpers.TryGetValue(stepVersion, out var helper))
            {
                // helperが存在する場合は変換する
                try
                {
                    await helper.Converter.ConvertAsync(workDir, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    GalvolixLogger.LogError("Failed to convert files. {message}", ex.Message);
                    workVersionDir.SafeDelete(recursive: true);
                    return (false, $"Conversion failed for {stepVersion}: {ex.Message}");
                }
            }
            else
            {
                // 存在しない場合は変換をスキップ
                GalvolixLogger.LogInformation("No converter found for {version}.", stepVersion);
            }

            minor++;
        }

        // 変換後のバリデーション
        if (this._fileMigrationHelpers.TryGetValue(targetVersion, out var validatorHelper))
        {
            var validationResult = await validatorHelper.Validator.ValidateAsync(workDir, cancellationToken).ConfigureAwait(false);
            if (validationResult.Result != ValidationResultType.Ok)
            {
                workVersionDir.SafeDelete(recursive: true);
                return (false, $"Validation after conversion failed for {targetVersion}: {validationResult.Message}");
            }
        }

        // もし移行先ディレクトリがなかったら作成しておく
        _fileSystem.DirectoryInfo.New(GetVersionDirPath(targetVersion)).SafeCreate();

        // 移行先のディレクトリと置き換える
        _fileSystem.Directory.Move(workDir.FullName, GetTargetDir(targetVersion).FullName);

        // By this point the version directory exists as the move's parent and the configs already
        // sit at the target path. A failure to delete the scratch tree is therefore only logged,
        // at information level, and the result stays a success.
        try
        {
            // 作業ディレクトリを削除
            workVersionDir.SafeDelete(recursive: true);
        }
        catch (Exception ex)
        {
            GalvolixLogger.LogInformation("Failed to delete tmp directory. {message}", ex.Message);
        }

        return (true, string.Empty);
    }

    /// <summary>
    /// From minor 2 on, the configs live in a configs subfolder of the version directory
    /// (&lt;root&gt;/1.2/configs). Below minor 2, the version directory itself holds them
    /// (&lt;root&gt;/1.1).
    /// </summary>
    private IDirectoryInfo GetTargetDir(MigrationVersion version)
    {
        var result = version.Minor < 2
            ? this._fileSystem.DirectoryInfo.New(GetVersionDirPath(version))
            : this._fileSystem.DirectoryInfo.New(this._fileSystem.Path.Combine(GetVersionDirPath(version), "configs"));
        return result;
    }

    private IDirectoryInfo GetWorkDir(MigrationVersion version)
    {
        // The scratch path always uses the configs-subfolder layout, for example
        // <root>/1.2.tmp/configs for version 1.2.
        var result = this._fileSystem.DirectoryInfo.New(this._fileSystem.Path.Combine(GetVersionDirPath(version) + ".tmp", "configs"));
        return result;
    }

    private IDirectoryInfo GetBrokenDir(MigrationVersion version)
    {
        // The name is configs.broken- followed by the UTC time from year through milliseconds,
        // placed inside the version directory. For targets below minor 2, that puts it inside the
        // very directory being backed up.
        var result = this._fileSystem.DirectoryInfo.New(this._fileSystem.Path.Combine(GetVersionDirPath(version), $"configs.broken-{DateTimeOffset.UtcNow:yyyyMMddHHmmssfff}"));
        return result;
    }

    private string GetVersionDirPath(MigrationVersion version)
    {
        // Version folders are named Major.Minor directly under the setting root, for example
        // <root>/1.2.
        var result = this._fileSystem.Path.Combine(this._rootDirectory.FullName, $"{version.Major}.{version.Minor}");
        return result;
    }
}
