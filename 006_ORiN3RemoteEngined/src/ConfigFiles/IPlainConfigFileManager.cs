using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Loggers;
using System.IO.Abstractions;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.ConfigFiles;

/// <summary>
/// Manager for plain text configuration file without encryption
/// </summary>
/// <typeparam name="T">Configuration data type for concrete configuration file</typeparam>
internal interface IPlainConfigFileManager<T> where T : IConfigData
{
	/// <summary>
	/// Location of the unencrypted file; T must implement IConfigData.
	/// </summary>
	IFileInfo ConfigFileInfo { get; }

	/// <summary>
	/// Deserializes the whole file into T.
	/// </summary>
	Task<T> ReadAsync(CancellationToken cancellationToken);

	Task WriteAsync(T configData, CancellationToken cancellationToken);

	/// <summary>
	/// Creates a default file only when the file is missing, leaving an existing one as it is.
	/// </summary>
	Task CreateIfNotExistsAsync(CancellationToken cancellationToken);
}
