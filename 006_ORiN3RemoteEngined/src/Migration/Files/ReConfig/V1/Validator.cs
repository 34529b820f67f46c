/*
 * Checks that a reconfig file is schema V1. The file must exist and parse, and its "version" must
 * be exactly "1". ReConfigFileManager.ReadAsync must then succeed. Any failure becomes Broken.
 */
using ORiN3.RemoteEngined.ConfigFiles;

namespace ORiN3.RemoteEngined.Migration.Files.ReConfig.V1;

/// <summary>
/// ReConfigバージョン1.0の検証用クラス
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
            || detectResult.SchemaVersion != "1")
        {
            return new ValidationResult(ValidationResultType.Broken, "Invalid version. (.reconfig)");
        }

        try
        {
            // The parsed data is discarded; an exception's message becomes the Broken reason.
            await fileManager.ReadAsync(cancellationToken).ConfigureAwait(false);
            return new ValidationResult(ValidationResultType.Ok);
        }
        catch (Exception ex)
        {
            return new ValidationResult(ValidationResultType.Broken, ex.Message);
        }
    }
}
