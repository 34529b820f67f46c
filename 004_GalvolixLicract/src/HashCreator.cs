/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns the digest as uppercase hex. The 32-byte
 * digest gives 64 characters; for example, byte 0x0A becomes "0A".
 */
using System.Security.Cryptography;
using System.Text;

namespace Galvolix.Licract;

internal static class HashCreator
{
    public static string GetSHA256Hash(string input)
    {
        byte[] inputBytes = Encoding.UTF8.GetBytes(input);
        byte[] hashBytes = SHA256.HashData(inputBytes);
        var builder = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            builder.Append(hashBytes[i].ToString("X2"));
        }
        return builder.ToString();
    }
}
