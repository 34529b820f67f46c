/*
 * Builds a provider's authorization targets. Its unique ID always comes first, followed by one
 * category target per name decrypted from its category setting with a crypter built from that
 * unique ID.
 */
using Galvolix.Auth.Data;
using Galvolix.CommonUtilities.Crypto;
using Galvolix.Logging;
using ORiN3.Provider.Config;
using System.Linq;

namespace ORiN3.RemoteEngine.Core.Authority;

/// <summary>
/// AuthTargetの取得を行う機能を提供する静的クラス
/// </summary>
internal static class AuthTargetGetter
{
    public static AuthTarget[] GetAuthTargets(ORiN3ProviderConfig providerConfig)
    {
        var targets = new List<AuthTarget>()
        {
            new AuthTarget(){ Type = AuthTargetType.UniqueId, Name = providerConfig.UniqueId },
        };

        // A failure while decrypting or splitting the categories is only logged, so the result
        // still holds the unique-ID target.
        try
        {
            targets.AddRange(GetDecryptedCategory(providerConfig).Select(it => new AuthTarget { Type = AuthTargetType.Category, Name = it }));
        }
        catch
        {
            GalvolixLogger.LogError($"Failed to read a category. [{nameof(providerConfig.UniqueId)}={providerConfig.UniqueId}]");
        }

        return targets.ToArray();
    }

    private static string[] GetDecryptedCategory(ORiN3ProviderConfig providerConfig)
    {
        // A null or empty category gives no category targets.
        if (string.IsNullOrEmpty(providerConfig.Category))
            return Array.Empty<string>();

        var dataCrypter = new DataCrypter(providerConfig.UniqueId, 1000);
        // Splits on commas, drops empty pieces, then trims each piece: " a,,b " gives ["a", "b"].
        return dataCrypter.DecryptString(providerConfig.Category)
            .Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(it => it.Trim())
            .ToArray();
    }
}
