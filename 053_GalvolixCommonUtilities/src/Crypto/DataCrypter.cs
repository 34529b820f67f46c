/*
 * Encrypts and decrypts bytes or strings with a passphrase. A 256-bit key is derived through
 * Rfc2898DeriveBytes, and Rijndael runs with a 128-bit block in CBC mode with PKCS7 padding. Each
 * encryption draws a fresh random salt and IV and puts them in front of the ciphertext, so two
 * encryptions of the same input differ. Decryption splits that header off, derives the key again
 * from the stored salt and this instance's passphrase and iteration count, and then decrypts.
 * String overloads use UTF-8 for text and Base64 for the encrypted form.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Galvolix.CommonUtilities.Crypto
{
    public class DataCrypter
    {
        private const int BlockSize = 128;
        private const int KeySize = 256;
        private const int SaltLength = 16;
        private const int IvLength = 16;
        /// <summary>
        /// KeyLength is the derived key size in bytes, matching KeySize in bits. It is also the
        /// ciphertext offset when splitting, since 32 equals SaltLength plus IvLength.
        /// </summary>
        private const int KeyLength = 32;

        private readonly string _passPhrase;
        private readonly int _iterations;

        /// <summary>
        /// Decryption only succeeds with the same passphrase and iteration count used to encrypt,
        /// because both feed the key derivation.
        /// </summary>
        public DataCrypter(string passPhrase, int iterations = 1000)
        {
            _passPhrase = passPhrase;
            _iterations = iterations;
        }

        public byte[] Encrypt(byte[] plainData)
        {
            if (plainData == null) throw new ArgumentNullException(nameof(plainData));

            return EncryptMain(plainData, _passPhrase, _iterations);
        }

        public byte[] Encrypt(string plainText)
        {
            if (plainText == null) throw new ArgumentNullException(nameof(plainText));

            return EncryptMain(StringToBytes(plainText), _passPhrase, _iterations);
        }

        /// <summary>
        /// Returns salt, IV and ciphertext as one Base64 string. A 5-byte input pads to one 16-byte
        /// block, giving 48 bytes and 64 Base64 characters.
        /// </summary>
        public string EncryptString(byte[] plainData)
        {
            return BytesToBase64String(Encrypt(plainData));
        }

        public string EncryptString(string plainText)
        {
            return BytesToBase64String(Encrypt(plainText));
        }

        public byte[] Decrypt(byte[] encryptedData)
        {
            if (encryptedData == null) throw new ArgumentNullException(nameof(encryptedData));

            try
            {
                return DecryptMain(encryptedData, _passPhrase, _iterations);
            }
            catch (Exception ex)
            {
                // Any failure, such as a padding error from a wrong passphrase, is rethrown as
                // InvalidOperationException with the original kept as the inner exception.
                throw new InvalidOperationException(
                    "Failed to decrypt the data. The data may not be encrypted by this class or the password.", ex);
            }
        }

        public byte[] Decrypt(string encryptedText)
        {
            if (encryptedText == null) throw new ArgumentNullException(nameof(encryptedText));

            try
            {
                // Base64 parsing sits inside the try, so malformed text is reported the same way
                // as a failed decryption.
                return DecryptMain(Base64StringToBytes(encryptedText), _passPhrase, _iterations);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    "Failed to decrypt the data. The data may not be encrypted by this class or the password.", ex);
            }
        }

        public string DecryptString(byte[] encryptedData)
        {
            return BytesToString(Decrypt(encryptedData));
        }

        public string DecryptString(string encryptedText)
        {
            return BytesToString(Decrypt(encryptedText));
        }

        private static byte[] EncryptMain(byte[] encryptedData, string passPhrase, int iterations)
        {
            var (salt, iv, key) = GenerateKeys(passPhrase, iterations);
            var encrypted = EncryptCore(encryptedData, iv, key);
            // Result layout: bytes 0 to 15 are the salt, 16 to 31 the IV, and the rest the
            // ciphertext. SplitKeysAndEncryptedData reads the same layout back.
            return AddKeysToEncryptedData(salt, iv, encrypted);
        }

        private static byte[] DecryptMain(byte[] encryptedData, string passPhrase, int iterations)
        {
            var (salt, iv, encrypted) = SplitKeysAndEncryptedData(encryptedData);
            // Only the key is derived again; the IV is used as stored.
            var key = GenerateKey(passPhrase, iterations, salt);
            return DecryptCore(encrypted, iv, key);
        }

        private static (byte[] Salt, byte[] IV, byte[] Cipher) SplitKeysAndEncryptedData(byte[] data)
        {
            return (data.Take(SaltLength).ToArray(),
                data.Skip(SaltLength).Take(IvLength).ToArray(),
                data.Skip(KeyLength).ToArray());
        }

        private static byte[] AddKeysToEncryptedData(byte[] salt, byte[] iv, byte[] encrypted)
        {
            return salt.Concat(iv).Concat(encrypted).ToArray();
        }

        private static byte[] StringToBytes(string input) =>
            Encoding.UTF8.GetBytes(input);

        private static byte[] Base64StringToBytes(string input) =>
            Convert.FromBase64String(input);

        private static string BytesToString(byte[] input) =>
            Encoding.UTF8.GetString(input);

        private static string BytesToBase64String(byte[] input) =>
            Convert.ToBase64String(input);

        private static (byte[] Salt, byte[] IV, byte[] Key) GenerateKeys(string passPhrase, int iterations)
        {
            var iv = GenerateRandomBytes(IvLength);
            var salt = GenerateRandomBytes(SaltLength);
            // A new salt on every call means a new key on every call, and the derivation runs the
            // configured iteration count each time.
            var key = GenerateKey(passPhrase, iterations, salt);
            return (salt, iv, key);
        }

        private static byte[] GenerateKey(string passPhrase, int iterations, byte[] salt)
        {
            using (var k = new Rfc2898DeriveBytes(passPhrase, salt, iterations))
                return k.GetBytes(KeyLength);
        }

        private static byte[] GenerateRandomBytes(int length)
        {
            var bytes = new byte[length];

            // Uses cryptographically secure pseudo-random number generator
            using (var p = new RNGCryptoServiceProvider())
            {
                p.GetBytes(bytes);
                return bytes;
            }
        }

        private static byte[] EncryptCore(byte[] plainData, byte[] iv, byte[] key)
        {
            using (var s = CreateSymmetricKey(iv, key))
            {
                using (var e = s.CreateEncryptor(s.Key, s.IV))
                using (var ms = new MemoryStream())
                using (var cs = new CryptoStream(ms, e, CryptoStreamMode.Write))
                {
                    cs.Write(plainData, 0, plainData.Length);
                    // FlushFinalBlock writes the last padded block into ms, which is why ToArray
                    // is read only after it.
                    cs.FlushFinalBlock();

                    var encrypted = ms.ToArray();

                    ms.Close();
                    cs.Close();

                    return encrypted;
                }
            }
        }

        private static byte[] DecryptCore(byte[] encryptedData, byte[] iv, byte[] key)
        {
            var dataLength = encryptedData.Length;
            var decrypted = Array.Empty<byte>().AsEnumerable();

            using (var s = CreateSymmetricKey(iv, key))
            {
                using (var d = s.CreateDecryptor(s.Key, s.IV))
                using (var ms = new MemoryStream(encryptedData))
                using (var cs = new CryptoStream(ms, d, CryptoStreamMode.Read))
                {
                    byte[] bytes;
                    int size;
                    do
                    {
                        bytes = new byte[dataLength];
                        // Each pass reads up to the ciphertext length, which bounds the plaintext
                        // because PKCS7 plaintext is never longer than its ciphertext. The loop
                        // ends when Read returns 0, and ToArray then materialises the lazily
                        // concatenated chunks.
                        size = cs.Read(bytes, 0, dataLength);
                        decrypted = decrypted.Concat(bytes.Take(size));
                    } while (size != 0);

                    ms.Close();
                    cs.Close();

                    return decrypted.ToArray();
                }
            }
        }

        private static RijndaelManaged CreateSymmetricKey(byte[] iv, byte[] key)
        {
            return new RijndaelManaged
            {
                BlockSize = BlockSize,
                KeySize = KeySize,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                IV = iv,
                Key = key
            };
        }
    }
}
