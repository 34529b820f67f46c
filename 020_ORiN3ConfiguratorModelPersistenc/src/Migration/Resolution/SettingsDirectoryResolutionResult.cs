/*
 * Holds the outcome of resolving a settings directory as mutable flags. Each failure flag has an
 * optional reason text, and there is also an optional source minor string.
 */
using Design.ORiN3.Configurator.Model.Persistence;

namespace ORiN3.Configurator.Model.Persistence.Migration.Resolution
{
    internal sealed class SettingsDirectoryResolutionResult : ISettingsDirectoryResolutionResult
    {
        public bool SettingFilesUpdated { get; set; }

        public bool TargetCorrupted { get; set; }

        public string? TargetCorruptedReason { get; set; }

        public bool MigrationFailed { get; set; }

        public string? MigrationFailedReason { get; set; }

        public string? SourceMinor { get; set; }
    }
}
