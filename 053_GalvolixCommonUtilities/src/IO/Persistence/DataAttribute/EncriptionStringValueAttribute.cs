/*
 * Encrypts string values with AES before they reach the dictionary, and decrypts them when read.
 * The ciphertext is kept as Base64 so it stays text. The base StringValueAttribute methods receive
 * the Base64 string on write and the decrypted plaintext on read. Key and IV are fixed fields,
 * encoded as UTF-8 into 32 and 16 bytes, which selects a 256-bit AES key.
 */
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class EncriptionStringValueAttribute : StringValueAttribute
    {
        private readonly string _aesKey = "12345678901234567890123456789012";
        private readonly string _aesIv = "1234567890123456";

        public override void ObjectDataToDic<T>(Serializer serializer, IDictionary<T, object> dic, T key, object value)
        {
            if (value == null)
            {
                throw new SerializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            using (var ms = new MemoryStream())
            {
                using (var aes = Aes.Create())
                {
                    using (var encryptor = aes.CreateEncryptor(Encoding.UTF8.GetBytes(_aesKey), Encoding.UTF8.GetBytes(_aesIv)))
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    using (var sw = new StreamWriter(cs))
                    {
                        // StreamWriter writes UTF-8 without a byte order mark, which matches the
                        // UTF-8 decode on read. A value that is not a string is stored as its
                        // ToString text.
                        sw.Write(value.ToString());
                    }
                    // ToArray runs only after the using block has closed the writer and the
                    // CryptoStream, which writes the final padded block; read earlier, the stream
                    // would lack those bytes. ToArray still works on the closed MemoryStream.
                    var b = ms.ToArray();
                    base.ObjectDataToDic(serializer, dic, key, Convert.ToBase64String(b));
                }
            }
        }

        public override void ValueToSetter<T>(Serializer serializer, IDataSetter<T> setter, T key, object value)
        {
            if (value == null)
            {
                throw new DeserializedValueNothingException($"Tried to read data \"{key}\" but the value is nothing.");
            }

            // Malformed Base64 throws FormatException here. A wrong key or damaged ciphertext
            // surfaces later as a CryptographicException during padding removal.
            var b = Convert.FromBase64String((string)value);

            using (var ms = new MemoryStream(b))
            {
                using (var aes = Aes.Create())
                using (var decryptor = aes.CreateDecryptor(Encoding.UTF8.GetBytes(_aesKey), Encoding.UTF8.GetBytes(_aesIv)))
                using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                {
                    // The plaintext is never longer than the ciphertext, so a buffer of the
                    // decoded Base64 length always holds it.
                    var bytes = new byte[b.Length];
                    var numBytes = 0;
                    int read;
                    // Read may return fewer bytes than requested, so the loop keeps filling from
                    // numBytes until Read returns zero.
                    while ((read = cs.Read(bytes, numBytes, bytes.Length - numBytes)) > 0)
                    {
                        numBytes += read;
                    }
                    var str = Encoding.UTF8.GetString(bytes, 0, numBytes);
                    base.ValueToSetter(serializer, setter, key, str);
                }
            }
        }
    }
}
