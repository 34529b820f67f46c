/*
 * Builds a deactivation key in one encryption layer. LicenseId and UniqueId are copied from the
 * activated license, while licenseType, targetApp and the creation time come from the caller. The
 * JSON is then encrypted with the given key or with DeactivationKey.DefaultKey.
 */
using System;
using System.Text.Json;

namespace Galvolix.Licract;

/// <summary>
/// アクティベートを解除するために必要なキーを作成するクラスです。
/// </summary>
public static class DeactivationKeyCreator
{
    /// <summary>
    /// アクティベートを解除するために必要なキーを作成します。
    /// </summary>
    public static string Create(string licenseType, string targetApp, DateTimeOffset createdDateTime, IActivatedLicense activatedLicense)
    {
        return Create(licenseType, targetApp, createdDateTime, activatedLicense, DeactivationKey.DefaultKey);
    }

    /// <inheritdoc cref="Create(string, string, DateTimeOffset, IActivatedLicense)"/>
    /// <param name="encryptionKey">暗号用の鍵</param>
    public static string Create(string licenseType, string targetApp, DateTimeOffset createdDateTime, IActivatedLicense activatedLicense, string encryptionKey)
    {
        var licenseEncrypter = new LicenseEncrypter(encryptionKey);


        // TargetApp comes from the argument, not from activatedLicense.TargetApp, so the two can
        // differ if a caller passes another value.
        var deactivateKey = new DeactivationKey()
        {
            LicenseType = licenseType,
            LicenseId = activatedLicense.LicenseId,
            UniqueId = activatedLicense.UniqueId,
            TargetApp = targetApp,
            CreatedDatetime = createdDateTime,
        };
        var deactivateKeySerialized = JsonSerializer.Serialize(deactivateKey, Common.JsonSerializerOptions);
        var encryptedDeactivateKey = licenseEncrypter.Encrypt(deactivateKeySerialized);
        return encryptedDeactivateKey;
    }
}
