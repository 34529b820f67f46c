/*
 * Checks that a directory holds a valid 1.2 configuration. The .ayconfig and .c2config files go
 * through their V1 validators with the shared IEncKeyManager, and .reconfig goes through the V1
 * validator. ValidateAsync runs the checks in that fixed order and returns the first result that
 * is not Ok unchanged, so once one file fails, the files after it are never read.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Migration.Ver1_2;

internal class Validator : IDirectoryMigrationValidator
{
    private readonly IEncKeyManager _encKeyManager;

    public Validator(IEncKeyManager encKeyManager)
    {
        this._encKeyManager = encKeyManager;
    }

    public async Task<ValidationResult> ValidateAsync(IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        var ayValidationResult = await this.ValidateAyConfigAsync(dir, cancellationToken).ConfigureAwait(false);
        if (ayValidationResult.Result != ValidationResultType.Ok)
        {
            return ayValidationResult;
        }

        var c2ValidationResult = await this.ValidateC2ConfigAsync(dir, cancellationToken).ConfigureAwait(false);
        if (c2ValidationResult.Result != ValidationResultType.Ok)
        {
            return c2ValidationResult;
        }

        var reValidationResult = await ValidateReConfigAsync(dir, cancellationToken).ConfigureAwait(false);
        if (reValidationResult.Result != ValidationResultType.Ok)
        {
            return reValidationResult;
        }

        // Reached only when all three files passed. This Ok result carries an empty message.
        return new ValidationResult(ValidationResultType.Ok);
    }

    private async Task<ValidationResult> ValidateAyConfigAsync(IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        // A new file validator is built on each call, using the shared key manager, for the
        // .ayconfig file directly inside dir.
        var validator = new Files.AyConfig.V1.Validator(this._encKeyManager);
        var file = dir.FileSystem.FileInfo.New(dir.FileSystem.Path.Combine(dir.FullName, ".ayconfig"));
        var result = await validator.ValidateAsync(file, cancellationToken).ConfigureAwait(false);
        return result;
    }

    private async Task<ValidationResult> ValidateC2ConfigAsync(IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        var validator = new Files.C2Config.V1.Validator(this._encKeyManager);
        var file = dir.FileSystem.FileInfo.New(dir.FileSystem.Path.Combine(dir.FullName, ".c2config"));
        var result = await validator.ValidateAsync(file, cancellationToken).ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Using the V1 .reconfig validator is what separates this version from 1.1, which checks the
    /// same file with V0. MigrationManager relies on this check to accept a copy after the 1.1
    /// converter has run.
    /// </summary>
    private static async Task<ValidationResult> ValidateReConfigAsync(IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        var validator = new Files.ReConfig.V1.Validator();
        var file = dir.FileSystem.FileInfo.New(dir.FileSystem.Path.Combine(dir.FullName, ".reconfig"));
        var result = await validator.ValidateAsync(file, cancellationToken).ConfigureAwait(false);
        return result;
    }
}
