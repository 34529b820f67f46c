using Design.ORiN3.Configurator;
using Galvolix.CommonUtilities.Crypto;

namespace ORiN3.Configurator;

/// <summary>
/// 暗号化・複合化を行うサービスクラス
/// </summary>
/// <remarks>
/// ORiN3.Configurator内部で扱う機密データを暗号化・複合化する際に使用
/// </remarks>
internal class CryptoService : ICryptoService
{
    /// <summary>
    /// ORiN3.Configurator内部で使用するデータ暗号クラスのインスタンス
    /// </summary>
    private readonly DataCrypter _internalDataCryptor = new DataCrypter("ORiN3.Configurator", 1000);

    /// <inheritdoc/>
    public byte[] Decrypt(byte[] encryptedData) => _internalDataCryptor.Decrypt(encryptedData);

    /// <inheritdoc/>
    public byte[] Decrypt(string encryptedText) => _internalDataCryptor.Decrypt(encryptedText);

    /// <inheritdoc/>
    public string DecryptString(byte[] encryptedData) => _internalDataCryptor.DecryptString(encryptedData);

    /// <inheritdoc/>
    public string DecryptString(string encryptedText) => _internalDataCryptor.DecryptString(encryptedText);

    /// <inheritdoc/>
    public byte[] Encrypt(byte[] plainData) => _internalDataCryptor.Encrypt(plainData);

    /// <inheritdoc/>
    public byte[] Encrypt(string plainText) => _internalDataCryptor.Encrypt(plainText);

    /// <inheritdoc/>
    public string EncryptString(byte[] plainData) => _internalDataCryptor.EncryptString(plainData);

    /// <inheritdoc/>
    public string EncryptString(string plainText) => _internalDataCryptor.EncryptString(plainText);
}
