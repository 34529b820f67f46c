/*
 * Computes and embeds SHA-256 hashes for UTF-8 JSON documents that carry a "Hash" field. Execute
 * and GetHash both find the first "Hash" key, overwrite each character of its string value with
 * '0' in the caller's array, and hash the whole modified buffer. Because a writer and a reader
 * blank the field the same way, they get equal digests for unchanged content. Execute also writes
 * the digest back into the field, while GetHash only returns it. One SHA256 instance is shared,
 * and the lock in GetHashAsString and Dispose keeps disposal from overlapping a computation.
 */
namespace ORiN3.Configurator.Model.Persistence;

using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// UTF8文字コードの文字列からSHA256のハッシュを計算するクラス。
/// </summary>
public class HashCalculator : IDisposable
{
    /// <summary>
    /// Set to null on Dispose; the _disposed flag is checked before each use.
    /// </summary>
    private SHA256? _sha256 = SHA256.Create();
    private bool _disposed;

    ~HashCalculator()
    {
        Dispose(false);
    }

    public byte[] Execute(byte[] jsonAsUtf8)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(HashCalculator));
        }

        int count = 0;
        int hashStartIndex = -1;
        // Stopping five bytes short of the end keeps IsHashKeyPosition's index+5 read inside the
        // array.
        for (int i = 0; i < jsonAsUtf8.Length - 5; i++)
        {
            if (IsHashKeyPosition(jsonAsUtf8, i))
            {
                // Moves to the closing quote of the key. The loop then increments before each
                // read, passing over the colon and anything else until the opening quote of the
                // value.
                i += 5; // Set pos after ": currennt pos is ".

                bool hashMode = false;
                while (i < jsonAsUtf8.Length)
                {
                    i++;

                    if (hashMode || jsonAsUtf8[i] == '"')
                    {
                        if (!hashMode && jsonAsUtf8[i] == '"')
                        {
                            hashMode = true;
                            // Remembered so the digest can later be copied over the value,
                            // starting right after the opening quote.
                            hashStartIndex = i + 1;
                        }
                        else if (jsonAsUtf8[i] == '"')
                        {
                            break;
                        }
                        else
                        {
                            jsonAsUtf8[i] = (byte)'0';
                            count++;
                        }
                    }
                }

                // Only the first match is processed; later "Hash" keys are left untouched.
                break;
            }
        }

        // A missing Hash key leaves count at 0, and a value of any other length gives a count
        // other than 64, so both cases throw.
        if (count != 64)
        {
            throw new Exception();
        }

        byte[] hashAsUtf8 = Encoding.UTF8.GetBytes(GetHashAsString(jsonAsUtf8));
        // SHA-256 yields 32 bytes, formatted as 64 lowercase hex characters. These exactly replace
        // the 64 blanked characters without shifting any other byte.
        Array.Copy(hashAsUtf8, 0, jsonAsUtf8, hashStartIndex, hashAsUtf8.Length);

        return jsonAsUtf8;
    }

    /// <summary>
    /// Applies the same blanking as Execute but without the length check, so an unchanged file
    /// yields the digest Execute embedded. The caller's array is modified.
    /// </summary>
    internal string GetHash(byte[] jsonAsUtf8)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(HashCalculator));
        }

        for (int i = 0; i < jsonAsUtf8.Length - 5; i++)
        {
            if (IsHashKeyPosition(jsonAsUtf8, i))
            {
                i += 5; // Set pos after ": currennt pos is ".

                bool hashMode = false;
                while (i < jsonAsUtf8.Length)
                {
                    i++;

                    if (hashMode || jsonAsUtf8[i] == '"')
                    {
                        if (!hashMode && jsonAsUtf8[i] == '"')
                        {
                            hashMode = true;
                        }
                        else if (jsonAsUtf8[i] == '"')
                        {
                            break;
                        }
                        else
                        {
                            jsonAsUtf8[i] = (byte)'0';
                        }
                    }
                }

                break;
            }
        }

        return GetHashAsString(jsonAsUtf8);
    }

    /// <summary>
    /// 指定された位置が"Hash"のキーが設定される位置かどうか。
    /// </summary>
    /// <param name="buff">確認対象のJSON文字コードのバイト列。</param>
    /// <param name="index">確認位置。</param>
    /// <remarks>以下の文字列の判定を行う。
    /// <code>
    /// ----:----1----:----2----:----3----:----4
    /// {"DataInformation":{"CreatedDateTime":"0001-01-01T00:00:00.0000000Z","Version":1,"Hash":"0000000000000000000000000000000000000000000000000000000000000000" ,"FileType":"attachedTool"}, ....
    /// ----: (日本語表記不可のための全角-表記)
    /// </code>
    /// </remarks>
    private static bool IsHashKeyPosition(Span<byte> buff, int index)
    {
        return (buff[index] == '"') &&
                (buff[index + 1] == 'H') &&
                (buff[index + 2] == 'a') &&
                (buff[index + 3] == 's') &&
                (buff[index + 4] == 'h') &&
                (buff[index + 5] == '"');
    }

    internal string GetHashAsString(byte[] inputData)
    {
        lock (this)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(HashCalculator));
            }

            byte[] hashAsUtf8 = _sha256!.ComputeHash(inputData);

            var hash = new StringBuilder(hashAsUtf8.Length * 2);
            foreach (byte b in hashAsUtf8)
            {
                // Each byte becomes two lowercase hex digits, for example 10 becomes "0a".
                hash.AppendFormat("{0:x2}", b);
            }

            return hash.ToString();
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The finalizer passes false, so only an explicit Dispose releases the SHA256 instance and
        // marks the object disposed.
        if (disposing)
        {
            lock (this)
            {
                _disposed = true;
                _sha256?.Dispose();
                _sha256 = null;
            }
        }
    }
}
