/*
 * Checks that a c2config file is a readable V1 file. It runs C2ConfigFileVersionDetector and
 * rejects as Broken any file that is missing, unreadable, or whose version is not exactly "1". It
 * then requires a full C2ConfigFileManager.ReadAsync to succeed.
 */
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Migration.Files.C2Config.V1;

/// <summary>
/// C2ConfigバージョンV1の検証用クラス
/// </summary>
internal class Validator : IFileMigrationValidator
{
    IEncKeyManager _encKeyManager;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="encKeyManager"></param>
    public Validator(IEncKeyManager encKeyManager)
    {
        _encKeyManager = encKeyManager;
    }

    /// <inheritdoc />
    public async Task<ValidationResult> ValidateAsync(System.IO.Abstractions.IFileInfo file, CancellationToken cancellationToken)
    {
        var fileManager = new C2ConfigFileManager(file, _encKeyManager);
        var detector = new C2ConfigFileVersionDetector(_encKeyManager);
        var detectResult = await detector.DetectVersionAsync(file, cancellationToken).ConfigureAwait(false);
        // This is an exact string comparison, so "1.0" or an empty version fails.
        if (!detectResult.FileExists
            || detectResult.SchemaVersion != "1")
        {
            return new ValidationResult(ValidationResultType.Broken, "Invalid version. (.c2config)");
        }

        try
        {
            // The data read here is discarded; only whether the read throws matters, and any
            // exception becomes Broken with its message.
            await fileManager.ReadAsync(cancellationToken).ConfigureAwait(false);
            return new ValidationResult(ValidationResultType.Ok);
        }
        catch (Exception ex)
        {
            return new ValidationResult(ValidationResultType.Broken, ex.Message);
        }
    }
}
