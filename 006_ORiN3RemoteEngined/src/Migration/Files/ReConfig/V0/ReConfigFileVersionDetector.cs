/*
 * Reads the schema version of a reconfig file. The raw bytes are parsed as JSON without
 * decryption, and the top-level "version" string is returned. A missing property, or a JSON null,
 * yields an empty version. A missing file or a failed read or parse is logged and reported as
 * FileExists = false, as is a non-string version such as "version": 1, because GetString throws on
 * it.
 */
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Managers;
using System.IO.Abstractions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Migration.Files.ReConfig.V0;

internal class ReConfigFileVersionDetector : ISchemaVersionDetector
{
    /// <inheritdoc />
    public async Task<SchemaVersionDetectionResult> DetectVersionAsync(IFileInfo file, CancellationToken cancellationToken)
    {
        var fileAdapter = new ReConfigFileManager(file);
        if (file.Exists)
        {
            try
            {
                // The bytes are read straight from the file system, so this path expects plain
                // JSON text.
                var data = await file.FileSystem.File.ReadAllBytesAsync(file.FullName, cancellationToken).ConfigureAwait(false);
                using (var stream = new MemoryStream(data))
                {
                    var obj = await JsonManager.DeserializeAsync<JsonElement>(stream, [new JsonStringEnumConverter()], cancellationToken).ConfigureAwait(false);
                    if (obj.TryGetProperty("version", out JsonElement version))
                    {
                        return new SchemaVersionDetectionResult() { FileExists = true, SchemaVersion = version.GetString() ?? string.Empty };
                    }
                    // An absent "version" becomes an empty string, which is what the V0 validator
                    // expects.
                    return new SchemaVersionDetectionResult() { FileExists = true, SchemaVersion = string.Empty };
                }
            }
            catch (Exception ex)
            {
                Galvolix.Logging.GalvolixLogger.LogError(ex, "Version detection failed. [file type=ReConfig]");
            }
        }
        return new SchemaVersionDetectionResult() { FileExists = false };
    }
}
