using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.ConfigFiles;

/// <summary>
/// Manager for encrypted configuration file
/// </summary>
/// <typeparam name="T">Configuration data type for concrete configuration file</typeparam>
internal interface IEncryptedConfigFileManager<T>
{
	/// <summary>
	/// Location of the encrypted file this manager reads and writes.
	/// </summary>
	IFileInfo ConfigFileInfo { get; }

	Task<T> ReadAsync(CancellationToken cancellationToken);

	Task WriteAsync(T configData, CancellationToken cancellationToken);

	/// <summary>
	/// Writes an initial file only when none exists yet.
	/// </summary>
	Task CreateIfNotExistsAsync(CancellationToken cancellationToken);
}
