/*
 * Opens the outer layer of an activation key by decrypting it with the outer key and deserializing
 * the ActivationKey envelope; its Content then goes to ActivatedLicenseReader with the inner key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace Galvolix.Licract;

/// <summary>
/// アクティベートキーを読み取るクラスです。
/// </summary>
public static class ActivationKeyReader
{
    /// <inheritdoc />
    /// <remarks>
    /// キーは固定
    /// </remarks>
    public static IActivationKey Read(string activationKey)
    {
        // Matches the outer key used by both shorter overloads of ActivationKeyCreator.
        return Read(activationKey, ActivationKey.DefaultKey);
    }

    /// <inheritdoc />
    /// <remarks>
    /// キーは引数encryptionKey
    /// </remarks>
    public static IActivationKey Read(string activationKey, string encryptionKey)
    {
        var licenseEncrypter = new LicenseEncrypter(encryptionKey);
        return JsonSerializer.Deserialize<ActivationKey>(licenseEncrypter.Decrypt(activationKey), Common.JsonSerializerOptions) ?? throw new Exception();
    }
}
