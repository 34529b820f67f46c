/*
 * Decrypts a deactivation key with the same key its creator used and deserializes it into a
 * DeactivationKey; a JSON null result becomes an exception.
 */
using System;
using System.Text.Json;

namespace Galvolix.Licract;

/// <summary>
/// アクティベート解除のキーを読み取るクラスです。
/// </summary>
public static class DeactivationKeyReader
{
    /// <inheritdoc />
    public static IDeactivationKey Read(string deactivateKey)
    {
        // Pairs with the four-argument DeactivationKeyCreator.Create.
        return Read(deactivateKey, DeactivationKey.DefaultKey);
    }

    /// <inheritdoc />
    public static IDeactivationKey Read(string deactivateKey, string encryptionKey)
    {
        var licenseEncrypter = new LicenseEncrypter(encryptionKey);
        return JsonSerializer.Deserialize<DeactivationKey>(licenseEncrypter.Decrypt(deactivateKey), Common.JsonSerializerOptions) ?? throw new Exception();
    }
}
