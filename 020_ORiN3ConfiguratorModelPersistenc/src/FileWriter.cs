/*
 * Serializes data through a getter to JSON, stamps the SHA-256 hash of the content into its Hash
 * field, and writes the resulting bytes to a file. The writer owns its hash calculator and
 * disposes it with itself, so WriteAsync after Dispose fails with ObjectDisposedException from the
 * calculator.
 */
namespace ORiN3.Configurator.Model.Persistence;

using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence;
using System;
using System.IO.Abstractions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal class FileWriter : IFileWriter
{
    private static readonly IFormatter _formatter = new JsonFormatter();

    private readonly Serializer _serializer;
    private readonly HashCalculator _hashCalculator;
    private readonly IFileSystem _fileSystem;
    private bool _disposedValue;

    public FileWriter(IFileSystem fileSystem)
    {
        _serializer = new Serializer();
        _hashCalculator = new HashCalculator();
        _fileSystem = fileSystem;
    }

    /// <summary>
    /// Finalization releases nothing; only an explicit Dispose disposes the hash calculator.
    /// </summary>
    ~FileWriter()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposedValue)
        {
            return;
        }

        if (disposing)
        {
            _hashCalculator.Dispose();
        }

        _disposedValue = true;
    }

    public async Task WriteAsync<T>(string filePath, IDataGetter<T> dataGetter, CancellationToken cancellationToken)
        where T : struct, Enum
    {
        string json = _serializer.Serialize(dataGetter, _formatter);
        byte[] jsonAsUtf8 = Encoding.UTF8.GetBytes(json);

        // Execute rewrites the buffer in place and throws unless the serialized Hash field holds
        // exactly 64 characters.
        byte[] jsonWithHash = _hashCalculator.Execute(jsonAsUtf8);

        // Create truncates any existing file, so it runs only after serialization and hashing have
        // succeeded; a failure there leaves the existing file as it was.
        using var fileStream = _fileSystem.File.Create(filePath);
        await fileStream.WriteAsync(jsonWithHash, cancellationToken).ConfigureAwait(false);
    }
}
