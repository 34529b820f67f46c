/*
 * Byte-array encryption and decryption, each call taking the user's encryption key string along
 * with the data.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;

namespace ORiN3.RemoteEngined.Managers;

/// <summary>
/// Encription key manager
/// </summary>
internal interface IEncKeyManager
{
	byte[] EncryptData(byte[] plainData, string userEncKey);
	byte[] DecryptData(byte[] encryptedData, string userEncKey);
}
