/*
 * Accepts a .ayconfig file as version 1 only if its decrypted JSON reports version "1" and the
 * whole file can then be read through AyConfigFileManager. Any other outcome returns Broken with a
 * short reason.
 */
using ORiN3.RemoteEngined.Managers;
using System.IO.Abstractions;
using ORiN3.RemoteEngined.ConfigFiles;

namespace ORiN3.RemoteEngined.Migration.Files.AyConfig.V1;
internal class Validator : IFileMigrationValidator
{
    private IEncKeyManager _encKeyManager;
    public Validator(IEncKeyManager encKeyManager)
    {
        _encKeyManager = encKeyManager;
    }

    public async Task<ValidationResult> ValidateAsync(IFileInfo file, CancellationToken cancellationToken)
    {
        var fileManager = new AyConfigFileManager(file, _encKeyManager);

        // バージョン番号を読み取りできること
        var checker = new AyConfigFileVersionDetector(_encKeyManager);
        var versionResult =  await checker.DetectVersionAsync(file, cancellationToken).ConfigureAwait(false);
        // Because the detector reports failed decryption or parsing as FileExists = false, corrupt
        // files also take this branch and get the version message.
        if (!versionResult.FileExists || versionResult.SchemaVersion != "1")
        {
            return new ValidationResult(ValidationResultType.Broken, "Invalid version. (.ayconfig)");
        }

        // データを読み取りできる

        try
        {
            // The returned data is discarded; this call only checks that a full read succeeds, and
            // any exception message becomes the reason attached to Broken.
            await fileManager.ReadAsync(cancellationToken).ConfigureAwait(false);
            return new ValidationResult(ValidationResultType.Ok);
        }
        catch (Exception ex)
        {
            return new ValidationResult(ValidationResultType.Broken, ex.Message);
        }
    }
}
