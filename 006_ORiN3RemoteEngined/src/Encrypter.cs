using System;
using System.Security.Cryptography;

namespace ORiN3.RemoteEngined;

internal static class Encrypter
{
    // One random key for the life of the process, shared by Encrypt and Decrypt. It is never
    // stored, so only this process can decrypt what it encrypted.
    private static readonly byte[] _key = RandomNumberGenerator.GetBytes(32);

    /// <summary>
    /// Aes.Create produces a new random IV on every call; it is written before the ciphertext so
    /// that Decrypt can read it back.
    /// </summary>
    public static string Encrypt(string plainText)
    {
        using var aes128 = Aes.Create();
        var encryptor = aes128.CreateEncryptor(_key, aes128.IV);

        using var memoryStream = new MemoryStream();
        memoryStream.Write(aes128.IV);
        using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
        using var streamWriter = new StreamWriter(cryptoStream);
        streamWriter.Write(plainText);

        // The writer is flushed first so buffered text reaches the crypto stream before the bytes
        // are read out.
        streamWriter.Flush();
        cryptoStream.FlushFinalBlock();
        memoryStream.Flush();

        return Convert.ToBase64String(memoryStream.ToArray());
    }

    public static string Decrypt(string cipherText)
    {
        using var aes128 = Aes.Create();
        var cipherBytes = Convert.FromBase64String(cipherText);
        // The key Encrypt used, and the IV that Encrypt wrote in the first block.
        var decryptor = aes128.CreateDecryptor(_key, cipherBytes[..16]);
        using var memoryStream = new MemoryStream(cipherBytes, 16, cipherBytes.Length - 16);
        using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        using var streamReader = new StreamReader(cryptoStream);
        return streamReader.ReadToEnd();
    }
}
