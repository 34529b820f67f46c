/*
 * Decides which settings folder the running major.minor version uses. When that folder is missing
 * or fails to load, it is filled from the newest older minor of the same major that loads. A
 * present folder is validated by loading it with the registry's codec, and one that fails is
 * renamed to a timestamped broken folder. Migration copies the source into a ".tmp" work folder
 * and applies registered steps one minor at a time, validating after each step. The work folder is
 * moved onto the target path only after every step passes. Outcomes are reported through flags on
 * the returned result.
 */
using System.IO.Abstractions;
using Galvolix.CommonUtilities.IO.Abstractions;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using ORiN3.Configurator.Model.Persistence.Migration.Registry;

namespace ORiN3.Configurator.Model.Persistence.Migration.Resolution;

/// <summary>
/// 設定ディレクトリの最終決定と移行を行うリゾルバー
/// </summary>
internal sealed class SettingsDirectoryResolver : ISettingsDirectoryResolver
{
    private readonly System.IO.Abstractions.IFileSystem _fileSystem;
    private readonly IRootDirectoryLocationProvider _locationProvider;
    private readonly SettingsMigrationRegistry _settingsMigrationRegistry;

    /// <summary>
    /// <see cref="SettingsDirectoryResolver"/> の新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="fileSystem">ファイルシステムのインスタンス。</param>
    /// <param name="locationProvider">ルートディレクトリの位置情報プロバイダー。</param>
    /// <param name="settingsMigrationRegistry">設定移行レジストリ。</param>
    public SettingsDirectoryResolver(System.IO.Abstractions.IFileSystem fileSystem, IRootDirectoryLocationProvider locationProvider, SettingsMigrationRegistry settingsMigrationRegistry)
    {
        _fileSystem = fileSystem;
        _locationProvider = locationProvider;
        _settingsMigrationRegistry = settingsMigrationRegistry;
    }

    /// <summary>
    /// 現在のバージョン向け設定ディレクトリを解決します。
    /// </summary>
    /// <param name="currentVersion">アプリの現在バージョン。</param>
    /// <returns>解決結果。</returns>
    public ISettingsDirectoryResolutionResult ResolveCurrentVersionDirectory(Version currentVersion)
    {
        var targetVersion = new Version(currentVersion.Major, currentVersion.Minor);
        var targetDir = _fileSystem.DirectoryInfo.New(_locationProvider.GetSpecifiedVersionsUserDir(targetVersion).FullName);
        var result = new SettingsDirectoryResolutionResult();

        // A missing target skips validation and goes straight to the source search.
        if (targetDir.Exists)
        {
            var validation = ValidateDirectory(targetDir, targetVersion);
            if (validation.IsValid)
            {
                // An existing folder that loads is returned without setting any flag on the
                // result.
                return result;
            }

            var moveError = string.Empty;
            // The corrupt folder is moved aside before the source search so the target path is
            // free for the final move in TryMigrate.
            var movedResult = this.TryMoveToBrokenDirectory(targetDir, targetVersion, out moveError);
            // The reason is the load failure, followed by "; " and the move error when there is
            // one.
            var targetReason = string.IsNullOrWhiteSpace(moveError)
                ? validation.Reason
                : validation.Reason + "; " + moveError;
            result.TargetCorrupted = true;
            result.TargetCorruptedReason = targetReason;

            // If the corrupt folder could not be moved, migration would run into it, so the method
            // stops with both the corrupted and migration-failed flags set.
            if (!movedResult)
            {
                result.MigrationFailed = true;
                result.MigrationFailedReason = moveError;
                return result;
            }
        }

        var sourceDir = this.FindSourceDirectory(targetVersion, out var sourceVersion);
        if (sourceDir == null || sourceVersion == null)
        {
            // With no valid older folder, nothing is migrated. A corrupt target handled above
            // stays recorded through TargetCorrupted.
            return result;
        }

        var migrationError = string.Empty;
        if (TryMigrate(sourceDir, sourceVersion, targetDir, targetVersion, out migrationError))
        {
            result.SettingFilesUpdated = true;
            // SourceMinor is formatted as major.minor, for example "1.1".
            result.SourceMinor = $"{sourceVersion.Major}.{sourceVersion.Minor}";
            return result;
        }

        // On failure the source version is still recorded alongside the reason.
        result.MigrationFailed = true;
        result.MigrationFailedReason = migrationError;
        result.SourceMinor = $"{sourceVersion.Major}.{sourceVersion.Minor}";
        return result;
    }

    /// <summary>
    /// 現在バージョンの既存設定を退避します。
    /// </summary>
    /// <param name="targetDir">退避対象ディレクトリ。</param>
    /// <param name="targetVersion">対象バージョン。</param>
    /// <param name="error">失敗時の理由。</param>
    /// <returns>成功時 True、失敗時 False。</returns>
    private bool TryMoveToBrokenDirectory(IDirectoryInfo targetDir, Version targetVersion, out string error)
    {
        error = string.Empty;
        // There are up to 5 attempts, and each builds a name such as "1.2.broken-" followed by the
        // 17-digit UTC time down to milliseconds.
        const int retryCount = 5;

        for (var i = 0; i < retryCount; i++)
        {
            var now = DateTimeOffset.UtcNow;
            var timestamp = now.ToString("yyyyMMddHHmmssfff");
            var brokenName = $"{targetVersion.Major}.{targetVersion.Minor}.broken-{timestamp}";
            // The broken folder is placed directly under the provider's UserDir.
            var brokenPath = this._fileSystem.Path.Combine(this._locationProvider.UserDir.FullName, brokenName);

            // A taken name moves straight to the next attempt without waiting, so a retry only
            // gets a new name once the clock has passed to a later millisecond.
            if (this._fileSystem.Directory.Exists(brokenPath))
            {
                continue;
            }

            try
            {
                this._fileSystem.Directory.Move(targetDir.FullName, brokenPath);
                error = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                // A failed move is caught and its message kept, and the next attempt tries a new
                // name. Only the last message is reported.
                error = "failed to move target settings to broken folder: " + ex.Message;
            }
        }

        // error is still empty only when every attempt found its name already taken.
        if (string.IsNullOrWhiteSpace(error))
        {
            error = $"failed to move target settings to broken folder after {retryCount} retries.";
        }

        return false;
    }

    /// <summary>
    /// 見つけたソースディレクトリから対象ディレクトリへ移行します。
    /// </summary>
    /// <param name="sourceDir">移行元ディレクトリ。</param>
    /// <param name="sourceVersion">移行元バージョン。</param>
    /// <param name="targetDir">移行先ディレクトリ。</param>
    /// <param name="targetVersion">移行先バージョン。</param>
    /// <param name="error">失敗時の理由。</param>
    /// <returns>成功時 True、失敗時 False。</returns>
    private bool TryMigrate(IDirectoryInfo sourceDir, Version sourceVersion, IDirectoryInfo targetDir, Version targetVersion, out string error)
    {
        // The work folder path is the target path with ".tmp" appended, so the target stays absent
        // until migration finishes.
        var workDir = this._fileSystem.DirectoryInfo.New(targetDir.FullName + ".tmp");

        try
        {
            if (workDir.Exists)
            {
                // A leftover work folder from an earlier run is cleared so the copy starts from a
                // fresh folder.
                workDir.SafeDelete(recursive: true);
            }

            workDir.SafeCreate();
            // Steps run on this copy, so the source folder itself is not modified here.
            sourceDir.CopyContentsTo(workDir, overwrite: true, recursive: true);

            // The copy is first checked at the source version, so a copy that no longer loads is
            // caught before any step runs.
            var loadSourceResult = ValidateDirectory(workDir, sourceVersion);
            if (!loadSourceResult.IsValid)
            {
                error = loadSourceResult.Reason;
                return false;
            }

            // One step is taken per minor; for example, source 1.1 and target 1.3 run 1.1->1.2 and
            // then 1.2->1.3, and each step needs a registered migration.
            for (var currentMinor = sourceVersion.Minor; currentMinor < targetVersion.Minor; currentMinor++)
            {
                var fromVersion = new Version(sourceVersion.Major, currentMinor);
                var toVersion = new Version(sourceVersion.Major, currentMinor + 1);

                if (!this.TryMigrateStep(workDir, fromVersion, out var stepError))
                {
                    error = $"{fromVersion.Major}.{fromVersion.Minor}->{toVersion.Major}.{toVersion.Minor}: {stepError}";
                    return false;
                }

                // After each step the folder must load with the codec of that step's target
                // version, or migration stops with the step named in the error.
                loadSourceResult = ValidateDirectory(workDir, toVersion);
                if (!loadSourceResult.IsValid)
                {
                    error = $"{fromVersion.Major}.{fromVersion.Minor}->{toVersion.Major}.{toVersion.Minor}: {loadSourceResult.Reason}";
                    return false;
                }
            }

            // Refresh re-reads the target's state before checking it. If the target appeared since
            // the first check, the work folder is not moved over it.
            targetDir.Refresh();
            if (targetDir.Exists)
            {
                error = "target directory already exists.";
                return false;
            }

            // The finished folder is put in place by a single move onto the target path.
            this._fileSystem.Directory.Move(workDir.FullName, targetDir.FullName);
            error = string.Empty;
            return true;
        }
        catch (Exception ex)
        {
            // Any exception from copying, stepping or moving is turned into a false return with
            // its message.
            error = ex.Message;
            return false;
        }
        finally
        {
            if (workDir.Exists)
            {
                try
                {
                    // Errors during cleanup are ignored so they never replace the migration result
                    // or error already set.
                    workDir.SafeDelete(recursive: true);
                }
                catch
                {
                    // cleanup only
                }
            }
        }
    }

    /// <summary>
    /// 単一の移行ステップを実行します。
    /// </summary>
    /// <param name="directory">操作対象ディレクトリ。</param>
    /// <param name="fromVersion">移行元バージョン。</param>
    /// <param name="error">失敗時の理由。</param>
    /// <returns>成功時 True、失敗時 False。</returns>
    private bool TryMigrateStep(IDirectoryInfo directory, Version fromVersion, out string error)
    {
        var toVersion = new Version(fromVersion.Major, fromVersion.Minor + 1);
        // A missing registry entry is reported as an error, not skipped, so a gap in the step
        // chain stops the whole migration.
        if (!this._settingsMigrationRegistry.TryGetStepMigration(fromVersion, out var stepMigration))
        {
            error = $"failed to migrate step {fromVersion.Major}.{fromVersion.Minor}->{toVersion.Major}.{toVersion.Minor}: step migrator is not registered.";
            return false;
        }

        return stepMigration.TryMigrate(directory, fromVersion, out error);
    }

    /// <summary>
    /// 対象メジャーに既定の見つかったソースディレクトリを探します。
    /// </summary>
    /// <param name="targetVersion">対象バージョン。</param>
    /// <param name="sourceVersion">見つかったソースバージョン。</param>
    /// <returns>ソースディレクトリ。見つからない場合は <c>null</c>。</returns>
    private IDirectoryInfo? FindSourceDirectory(Version targetVersion, out Version sourceVersion)
    {
        sourceVersion = null!;

        // Walks down from the minor just below the target to 1 and returns the first folder that
        // exists and loads, so the newest valid one wins. For a target of 1.3 it checks 1.2 and
        // then 1.1. Minor 0 is never tried, and a target minor of 1 finds nothing.
        for (var minor = targetVersion.Minor - 1; minor >= 1; minor--)
        {
            var candidateVersion = new Version(targetVersion.Major, minor);
            var candidateDir = _fileSystem.DirectoryInfo.New(_locationProvider.GetSpecifiedVersionsUserDir(candidateVersion).FullName);
            if (!candidateDir.Exists)
            {
                continue;
            }

            var candidateValidation = ValidateDirectory(candidateDir, candidateVersion);
            if (!candidateValidation.IsValid)
            {
                continue;
            }

            sourceVersion = candidateVersion;
            return candidateDir;
        }

        return null;
    }

    /// <summary>
    /// 対象ディレクトリが要求バージョンに対して正しいかを検証します。
    /// </summary>
    /// <param name="directory">検証対象ディレクトリ。</param>
    /// <param name="version">期待バージョン。</param>
    /// <returns>検証結果。</returns>
    private ValidationResult ValidateDirectory(IDirectoryInfo directory, Version version)
    {
        if (!directory.Exists)
        {
            return ValidationResult.Failed("directory does not exist.");
        }

        // A version without a codec counts as invalid; for example, any minor other than 1 or 2.
        if (!_settingsMigrationRegistry.TryGetCodec(version, out var bundle))
        {
            return ValidationResult.Failed($"no codec registered for version {version.Major}.{version.Minor}.");
        }

        IAppVersionBundle? _;
        // Validation is a full load through the codec, and the loaded bundle is discarded.
        if (bundle.TryLoad(directory, out _, out var error))
        {
            return ValidationResult.Succeeded();
        }

        return ValidationResult.Failed(error);
    }

    /// <summary>
    /// 検証結果を表します。
    /// </summary>
    /// <param name="IsValid">検証成功可否。</param>
    /// <param name="Reason">失敗理由。</param>
    private readonly record struct ValidationResult(bool IsValid, string Reason)
    {
        /// <summary>
        /// 成功結果を返します。
        /// </summary>
        /// <returns>成功した <see cref="ValidationResult"/>。</returns>
        public static ValidationResult Succeeded() => new(true, string.Empty);

        /// <summary>
        /// 失敗結果を返します。
        /// </summary>
        /// <param name="reason">失敗理由。</param>
        /// <returns>失敗した <see cref="ValidationResult"/>。</returns>
        public static ValidationResult Failed(string reason) => new(false, reason);
    }
}
