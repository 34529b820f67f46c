/*
 * Validates a directory laid out as version 1.0 by checking three files in its root in a fixed
 * order: .ayconfig with the AyConfig V1 validator, .c2config with the C2Config V1 validator, and
 * .reconfig with the ReConfig V0 validator. The first result that is not Ok is returned as is, and
 * later files are left unchecked. Ok comes back only when all three pass. The injected key manager
 * goes to the AyConfig and C2Config validators.
 */
using ORiN3.RemoteEngined.Managers;
using ORiN3.RemoteEngined.Migration.Files.AyConfig.V1;

namespace ORiN3.RemoteEngined.Migration.Ver1_0;

/// <summary>
/// ディレクトリバージョン1.0の検証用クラス
/// </summary>
internal class Validator : IDirectoryMigrationValidator
{
    private IEncKeyManager _encKeyManager;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="encKeyManager"></param>
    public Validator(IEncKeyManager encKeyManager)
    {
        _encKeyManager = encKeyManager;
    }

    /// <inheritdoc />
    public async Task<ValidationResult> ValidateAsync(System.IO.Abstractions.IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        // Order decides which failure is reported; a broken .ayconfig hides any problem in the
        // other two files.
        var result = await ValidateAyConfigAsync(dir, cancellationToken).ConfigureAwait(false);
        if (result.Result != ValidationResultType.Ok)
        {
            return result;
        }

        result = await ValidateC2ConfigAsync(dir, cancellationToken).ConfigureAwait(false);
        if (result.Result != ValidationResultType.Ok)
        {
            return result;
        }

        result = await ValidateReConfigAsync(dir, cancellationToken).ConfigureAwait(false);
        if (result.Result != ValidationResultType.Ok)
        {
            return result;
        }

        // A fresh Ok result is returned rather than the last one.
        return new ValidationResult(ValidationResultType.Ok);
    }

    private async Task<ValidationResult> ValidateAyConfigAsync(System.IO.Abstractions.IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        var validator = new Migration.Files.AyConfig.V1.Validator(_encKeyManager);
        // FileInfo.New only builds a path under the directory and does not require the file to
        // exist; each file validator decides how a missing file is reported.
        var file = dir.FileSystem.FileInfo.New(dir.FileSystem.Path.Combine(dir.FullName, ".ayconfig"));
        var result = await validator.ValidateAsync(file, cancellationToken).ConfigureAwait(false);
        return result;
    }

    private async Task<ValidationResult> ValidateC2ConfigAsync(System.IO.Abstractions.IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        var validator = new Migration.Files.C2Config.V1.Validator(_encKeyManager);
        var file = dir.FileSystem.FileInfo.New(dir.FileSystem.Path.Combine(dir.FullName, ".c2config"));
        var result = await validator.ValidateAsync(file, cancellationToken).ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Static because the ReConfig validator needs no key manager.
    /// </summary>
    private static async Task<ValidationResult> ValidateReConfigAsync(System.IO.Abstractions.IDirectoryInfo dir, CancellationToken cancellationToken)
    {
        // A 1.0 directory pairs with the V0 reconfig schema, so a .reconfig carrying "version":
        // "1" fails here.
        var validator = new Migration.Files.ReConfig.V0.Validator();
        var file = dir.FileSystem.FileInfo.New(dir.FileSystem.Path.Combine(dir.FullName, ".reconfig"));
        var result = await validator.ValidateAsync(file, cancellationToken).ConfigureAwait(false);
        return result;
    }
}
