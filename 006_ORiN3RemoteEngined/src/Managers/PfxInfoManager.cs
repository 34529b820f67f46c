/*
 * Loads encrypted PFX certificate files named in a list, decrypts them with one fixed key through
 * IEncKeyManager, and keeps the results in a read-only lookup keyed by each entry's Id.
 * CreateAsync does all file reading and decryption up front, so later lookups touch no files.
 * DecryptPfx and EncryptPfx use the same key, so data written by EncryptPfx can be loaded by
 * CreateAsync.
 */
using ORiN3.RemoteEngined.Data;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Loggers;

namespace ORiN3.RemoteEngined.Managers;

internal class PfxInfoManager : IPfxInfoManager
{
    private readonly IReadOnlyDictionary<string, PfxBinaryKeyPair> _dict;

    public static async Task<IPfxInfoManager> CreateAsync(IEnumerable<PfxData> pfxList,
        ILocalFileSupplier localFileSupplier,
        IFileSystem fileSystem,
        IEncKeyManager encKeyManager,
        CancellationToken cancellationToken = default)
    {
        // Id→バイナリデータのkey-value辞書を作る
        var dict = new Dictionary<string, PfxBinaryKeyPair>();
        // An Id that is not a GUID makes Guid.Parse throw, and a repeated Id makes Dictionary.Add
        // throw, so one bad entry stops the whole load.
        foreach (var pfxData in pfxList)
        {
            // PfxPath is joined to the PFX directory; if PfxPath is absolute, Path.Combine returns
            // it unchanged and ignores the directory.
            var encryptedPfxBytes = await fileSystem.File.ReadAllBytesAsync(System.IO.Path.Combine(localFileSupplier.GetPfxDirectory().FullName, pfxData.PfxPath), cancellationToken).ConfigureAwait(false);
            dict.Add(pfxData.Id,
                new PfxBinaryKeyPair(Guid.Parse(pfxData.Id),
                    encKeyManager.DecryptData(encryptedPfxBytes, Key),
                    pfxData.Pw));
        }

        return new PfxInfoManager(dict);
    }

    /// <summary>
    /// 空の辞書を持ったクラスを作成する
    /// </summary>
    public static IPfxInfoManager CreateEmpty()
    {
        return new PfxInfoManager(new Dictionary<string, PfxBinaryKeyPair>());
    }

    private PfxInfoManager(IReadOnlyDictionary<string, PfxBinaryKeyPair> dict) 
    {
        _dict = dict;
    }

    /// <inheritdoc />
    public PfxBinaryKeyPair GetBinaryData(string name) => _dict[name];

    /// <summary>
    /// Shared by CreateAsync, DecryptPfx and EncryptPfx, so all three read and write the same
    /// encrypted format.
    /// </summary>
    private const string Key = "<PFX_ENCRYPTION_KEY>";
    public static byte[] DecryptPfx(IEncKeyManager encKeyManager, byte[] encryptedPfxData)
    {
        return encKeyManager.DecryptData(encryptedPfxData, Key);
    }

    public static byte[] EncryptPfx(IEncKeyManager encKeyManager, byte[] pfxData)
    {
        return encKeyManager.EncryptData(pfxData, Key);
    }
}
