using System;

namespace Design.ORiN3.Configurator.Model.Persistence
{
    // The result of resolving the directory where the versioned settings are stored.
    public interface ISettingsDirectoryResolutionResult
    {
        /// <summary>
        /// True when files were carried over or rewritten during resolution.
        /// </summary>
        bool SettingFilesUpdated { get; }
        bool TargetCorrupted { get; }
        /// <summary>
        /// Explanation that goes with TargetCorrupted; read it only when that flag is set.
        /// </summary>
        string TargetCorruptedReason { get; }
        bool MigrationFailed { get; }
        /// <summary>
        /// Explanation that goes with MigrationFailed; read it only when that flag is set.
        /// </summary>
        string MigrationFailedReason { get; }
        /// <summary>
        /// Minor version the settings were carried over from.
        /// </summary>
        string SourceMinor { get; }
    }

    // Resolve the directory where settings for the current version are saved.
    // If the directory does not exist, resolve the directory from settings for an earlier version.
    public interface ISettingsDirectoryResolver
    {
        /// <summary>
        /// Returns the outcome instead of throwing, so callers inspect the flags.
        /// </summary>
        ISettingsDirectoryResolutionResult ResolveCurrentVersionDirectory(Version currentVersion);
    }
}
