/*
 * Checks that a reconfig file is schema V0. The file must exist and parse, and its version must
 * come back empty. ReConfigFileManager.ReadAsync must then succeed. Any failure becomes Broken,
 * and a file with "version": "1" is rejected.
 */
using ORiN3.RemoteEngined.ConfigFiles;

namespace ORiN3.RemoteEngined.Migration.Files.ReConfig.V0;

/// <summary>
/// ReConfigバージョン0.1の検証用クラス
/// </summary>
internal class Validator : IFileMigrationValidator
{
    /// <inheritdoc />
    public async Task<ValidationResult> ValidateAsync(System.IO.Abstractions.IFileInfo file, CancellationToken cancellationToken)
    {
        var fileManager = new ReConfigFileManager(file);
        var detector = new ReConfigFileVersionDetector();
        var detectResult = await detector.DetectVersionAsync(file, cancellationToken).ConfigureAwait(false);
        if (!detectResult.FileExists
            || detectResult.SchemaVersion != string.Empty)
        {
            return new ValidationResult(ValidationResultType.Broken, "Invalid version. (.reconfig)");
        }

        try
        {
            // Only success matters here; an exception's message becomes the Broken reason.
            await fileManager.ReadAsync(cancellationToken).ConfigureAwait(false);
            return new ValidationResult(ValidationResultType.Ok);
        }
        catch (Exception ex)
        {
            return new ValidationResult(ValidationResultType.Broken, ex.Message);
        }
    }
}
