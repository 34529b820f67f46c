using System;
using System.Security.Cryptography;

namespace ORiN3.RemoteEngined;

internal static class Encrypter
{
    /// <summary>
    /// Aes.Create produces a new random key and IV on every call, and neither is stored with the
    /// output.
    /// </summary>
    public static string Encrypt(string plainText)
    {
        using var aes128 = Aes.Create();
        var encryptor = aes128.CreateEncryptor(aes128.Key, aes128.IV);

        using var memoryStream = new MemoryStream();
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
        // Builds its own fresh random key and IV, independent of the ones Encrypt used.
        var decryptor = aes128.CreateDecryptor(aes128.Key, aes128.IV);
        using var memoryStream = new MemoryStream(Convert.FromBase64String(cipherText));
        using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        using var streamReader = new StreamReader(cryptoStream);
        return streamReader.ReadToEnd();
    }
}
