/*
 * Builds activation keys in two encryption layers. The license data is serialized to JSON and
 * encrypted with an inner key, and the result becomes the Content of an ActivationKey. That
 * envelope is serialized with its key type and license type and encrypted again with an outer key.
 * Both shorter overloads use DefaultKey as the outer key, so ActivationKeyReader.Read(string) can
 * open them, and they differ only in the inner key and key type.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Galvolix.Licract;

/// <summary>
/// アクティベートキーを作成するクラスです。
/// </summary>
public static class ActivationKeyCreator
{
    /// <summary>
    /// 固定端末かつUniqueIdで使用するアクティベートキーを作成します。
    /// </summary>
    public static string Create(string activationKeyId, string licenseId, string uniqueId, DateTimeOffset expirationDatetime, string targetApp, string name, Dictionary<string, string> displayName, License license, string licenseType, bool isDeactivatable)
    {
        // The inner key is "{targetApp}:{uniqueId}", so only a reader that knows this device's
        // uniqueId can decrypt Content.
        return Create(activationKeyId, licenseId, uniqueId, expirationDatetime, targetApp, name, displayName, license, $"{targetApp}:{uniqueId}", ActivationKey.DefaultKey, ActivationKeyType.UniqueId, licenseType, isDeactivatable);
    }

    /// <summary>
    /// 固定端末で使用する項目を省略し、最小限の項目を入力することで誰でも使用するためのアクティベートキーを作成します。
    /// 全ての人がActivationDataとName属性の設定を参照することになるのでシークレットな情報は含めない事
    /// </summary>
    public static string Create(string activationKeyId, string licenseId, DateTimeOffset expirationDatetime, string targetApp, string name, Dictionary<string, string> displayName, License license, string licenseType, bool isDeactivatable)
    {
        // UniqueId is left empty and the inner key is targetApp alone, so anyone who has the
        // target app name can decrypt Content.
        return Create(activationKeyId, licenseId, string.Empty, expirationDatetime, targetApp, name, displayName, license, targetApp, ActivationKey.DefaultKey, ActivationKeyType.Fixed, licenseType, isDeactivatable);
    }

    public static string Create(string activationKeyId, string licenseId, string uniqueId, DateTimeOffset expirationDatetime, string targetApp, string name, Dictionary<string, string> displayName, License license, string innerEncryptionKey, string outerEncryptionKey, string keyType, string licenseType, bool isDeactivatable)
    {
        var activateData = new ActivatedLicense()
        {
            ActivationKeyId = activationKeyId,
            LicenseId = licenseId,
            UniqueId = uniqueId,
            ExpirationDatetime = expirationDatetime,
            TargetApp = targetApp,
            Name = name,
            DisplayName = displayName,
            License = license,
            IsDeactivatable = isDeactivatable,
        };

        var serialized = JsonSerializer.Serialize(activateData, Common.JsonSerializerOptions);
        var result1 = new LicenseEncrypter(innerEncryptionKey).Encrypt(serialized);

        var actKey = new ActivationKey()
        {
            Content = result1,
            KeyType = keyType,
            LicenseType = licenseType,
        };

        // Serialized with the same shared options so that ActivationKeyReader can map the
        // camelCase fields back.
        var serialized2 = JsonSerializer.Serialize(actKey, Common.JsonSerializerOptions);
        var result2 = new LicenseEncrypter(outerEncryptionKey).Encrypt(serialized2);
        return result2;
    }
}
