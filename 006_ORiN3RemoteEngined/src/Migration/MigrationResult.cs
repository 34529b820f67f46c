/*
 * Outcome of one migration run: corruption and failure flags, each with its reason, plus the
 * source version string.
 */
namespace ORiN3.RemoteEngined.Migration;

internal class MigrationResult
{
    public bool TargetCorrupted { get; set; }
    public string? TargetCorruptedReason { get; set; }
    public bool MigrationFailed { get; set; }
    public string? MigrationFailedReason { get; set; }
    public string? SourceMinor { get; set; }
}
