/*
 * Wraps a DataCrypter built from a string key, so every key creator and reader encrypts and
 * decrypts strings the same way. Text encrypted by one instance is read back by an instance built
 * from the same key.
 */
using Galvolix.CommonUtilities.Crypto;
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text.Json;

namespace Galvolix.Licract
{
    /// <summary>
    /// 認証に関するデータを編集するクラスです。
    /// </summary>
    public class LicenseEncrypter
    {
        private readonly DataCrypter _internalDataCryptor;

        /// <summary>
        /// ライセンスの編集を行うクラスのインスタンスを生成します。
        /// </summary>
        public LicenseEncrypter(string key)
        {
            this._internalDataCryptor = new DataCrypter(key, 1000);
        }

        /// <summary>
        /// 平文を暗号化します。
        /// </summary>
        public string Encrypt(string plainText)
        {
            // The output is the string form that DataCrypter.EncryptString returns, which the
            // readers later pass to Decrypt.
            return this._internalDataCryptor.EncryptString(plainText);
        }

        /// <summary>
        /// 暗号文を復号します。
        /// </summary>
        public string Decrypt(string cipherText)
        {
            return this._internalDataCryptor.DecryptString(cipherText);
        }
    }
}
