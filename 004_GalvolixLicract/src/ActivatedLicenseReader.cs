/*
 * Decrypts the inner Content of an activation key and deserializes it into an ActivatedLicense;
 * the key given must equal the inner key that ActivationKeyCreator used.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace Galvolix.Licract;

/// <summary>
/// アクティベートされたライセンスを読み取るクラスです。
/// </summary>
public static class ActivatedLicenseReader
{
    /// <inheritdoc />
    /// <remarks>
    /// キーは{targetApp}:{uniqueId}
    /// </remarks>
    public static IActivatedLicense Read(string activatedLicenseData, string targetApp, string uniqueId)
    {
        // For targetApp "appA" and uniqueId "X1" this gives "appA:X1", the uniqueId-type inner
        // key; a fixed-type key uses "appA" alone, so read it with the two-argument overload.
        return Read(activatedLicenseData, $"{targetApp}:{uniqueId}");
    }

    /// <inheritdoc />
    /// <remarks>
    /// キーは引数encryptionKey
    /// </remarks>
    public static IActivatedLicense Read(string activatedLicenseData, string encryptionKey)
    {
        var licenseEncrypter = new LicenseEncrypter(encryptionKey);
        // A JSON literal null deserializes to null and is turned into an exception.
        return JsonSerializer.Deserialize<ActivatedLicense>(licenseEncrypter.Decrypt(activatedLicenseData), Common.JsonSerializerOptions) ?? throw new Exception();
    }
}
