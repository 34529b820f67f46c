/*
 * Reads persisted JSON files into data setters, either plainly or with an integrity check. The
 * checked path reads the raw bytes and decodes them to text for deserialization. It then
 * recomputes the SHA-256 hash over the same bytes with the hash field blanked and reports whether
 * it equals the Hash value found in the file. The formatter is shared statically across instances,
 * while each reader owns its serializer and hash calculator and releases the calculator on
 * Dispose.
 */
namespace ORiN3.Configurator.Model.Persistence;

using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using System;
using System.IO;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

internal class FileReader : IFileReader
{
    private static readonly IFormatter _formatter = new JsonFormatter();

    private readonly Serializer _serializer;
    private readonly HashCalculator _hashCalculator;
    private readonly IFileSystem _fileSystem;
    private bool _disposedValue;

    public FileReader(IFileSystem fileSystem)
    {
        _serializer = new Serializer();
        _hashCalculator = new HashCalculator();
        _fileSystem = fileSystem;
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

    /// <summary>
    /// Reads the whole file as UTF-8 text and deserializes it with no hash check.
    /// </summary>
    public async Task ReadAsync<T>(string filePath, IDataSetter<T> dataSetter, CancellationToken cancellationToken)
        where T : struct, Enum
    {
        string content = await _fileSystem.File.ReadAllTextAsync(filePath, System.Text.Encoding.UTF8, cancellationToken).ConfigureAwait(false);
        _serializer.Deserialize(content, dataSetter, _formatter);
    }

    public async Task<bool> ReadAsyncWithHashComparison<T>(string filePath, IFileDataSetter<T> dataSetter, CancellationToken cancellationToken)
        where T : struct, Enum
    {
        byte[] contentAsUtf8;

        // using呼出し先で展開が一時的に高くなるのを防ぐため、独自でスコープを定義している
        {
            // FileShare.ReadWrite lets the file be opened even while another handle has it open
            // for writing.
            using var fileStream = _fileSystem.File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            var length = fileStream.Length;
            var content = new byte[length];
            #pragma warning disable CA1835 // Memoryを利用可能判定に適さないため、対象外とする。
            await fileStream.ReadAsync(content, cancellationToken).ConfigureAwait(false);

            contentAsUtf8 = content;
        }

        // Decoding must happen before GetHash, because GetHash overwrites the hash characters in
        // contentAsUtf8 in place. Decoding first keeps the stored hash in the text passed to the
        // deserializer.
        string json = System.Text.Encoding.UTF8.GetString(contentAsUtf8);
        string calculatedHsh = _hashCalculator.GetHash(contentAsUtf8);

        _serializer.Deserialize(json, dataSetter, _formatter);

        // Any change to the file content since it was written makes the two hashes differ, so the
        // method returns false rather than throwing.
        return calculatedHsh.Equals(dataSetter.DataInformationElemSetter.Hash);
        #pragma warning restore CA1835
    }
}
