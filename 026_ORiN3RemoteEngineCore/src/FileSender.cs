using System.IO.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;

namespace ORiN3.RemoteEngine.Core;

/// <summary>
/// Sends a file of the manual/licence folders as the body of an HTTP response.
/// </summary>
internal class FileSender : IFileSender
{
    private readonly IFileSystem _fileSystem;
    private readonly FileExtensionContentTypeProvider _contentTypeProvider = new();

    public FileSender(IFileSystem fileSystem)
    {
        _fileSystem = fileSystem;
    }

    /// <inheritdoc/>
    public async Task SendFileAsync(HttpResponse httpResponse, string fullFilePath, CancellationToken cancellationToken)
    {
        // A missing file is reported as FileNotFoundException; the request handler answers it with 404.
        if (!_fileSystem.File.Exists(fullFilePath))
        {
            throw new FileNotFoundException("The requested file does not exist.", fullFilePath);
        }

        httpResponse.ContentType = _contentTypeProvider.TryGetContentType(fullFilePath, out var contentType) ? contentType : "application/octet-stream";

        using var stream = _fileSystem.File.OpenRead(fullFilePath);
        httpResponse.ContentLength = stream.Length;

        var buffer = new byte[81920];
        while (true)
        {
            var read = await stream.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
            if (read == 0)
            {
                // ファイル終端
                break;
            }

            await httpResponse.Body.WriteAsync(buffer.AsMemory(0, read), cancellationToken).ConfigureAwait(false);
        }
    }
}
