namespace Design.ORiN3.Configurator
{
    /// <summary>
    /// Encrypts and decrypts the confidential data that the configurator keeps (passwords in project files, ...).
    /// </summary>
    public interface ICryptoService
    {
        byte[] Decrypt(byte[] encryptedData);

        byte[] Decrypt(string encryptedText);

        string DecryptString(byte[] encryptedData);

        string DecryptString(string encryptedText);

        byte[] Encrypt(byte[] plainData);

        byte[] Encrypt(string plainText);

        string EncryptString(byte[] plainData);

        string EncryptString(string plainText);
    }
}
