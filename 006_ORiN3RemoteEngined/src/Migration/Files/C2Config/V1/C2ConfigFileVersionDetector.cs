/*
 * Reads the schema version of a c2config file. The file is decrypted by C2ConfigFileManager using
 * the injected key manager and parsed as generic JSON, and the top-level "version" string is
 * returned. A file without that property yields an empty version. A missing file, or any failure
 * in decryption or parsing, is logged and reported as FileExists = false.
 */
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Managers;
using System.IO.Abstractions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Migration.Files.C2Config.V1;

internal class C2ConfigFileVersionDetector : ISchemaVersionDetector
{
    IEncKeyManager _encKeyManager;
    /// <summary>
    /// 通常のコンストラクタ
    /// </summary>
    /// <param name="encKeyManager"></param>
    public C2ConfigFileVersionDetector(IEncKeyManager encKeyManager)
    {
        _encKeyManager = encKeyManager;
    }

    /// <inheritdoc />
    public async Task<SchemaVersionDetectionResult> DetectVersionAsync(IFileInfo file, CancellationToken cancellationToken)
    {
        // The manager is built before the existence check but is only used for decryption inside
        // the try block.
        var fileAdapter = new C2ConfigFileManager(file, _encKeyManager);
        if (file.Exists)
        {
            try
            {
                var data = await fileAdapter.DecryptAsync(cancellationToken).ConfigureAwait(false);
                using (var stream = new MemoryStream(data))
                {
                    // GetString throws when "version" is not a JSON string; for example,
                    // "version": 1 ends in the catch block and is reported as a missing file.
                    var obj = await JsonManager.DeserializeAsync<JsonElement>(stream, [new JsonStringEnumConverter()], cancellationToken).ConfigureAwait(false);
                    if (obj.TryGetProperty("version", out JsonElement version))
                    {
                        return new SchemaVersionDetectionResult() { FileExists = true, SchemaVersion = version.GetString() ?? string.Empty };
                    }
                    return new SchemaVersionDetectionResult() { FileExists = true, SchemaVersion = string.Empty };
                }
            }
            catch (Exception ex)
            {
                Galvolix.Logging.GalvolixLogger.LogError(ex, "Version detection failed. [file type=C2Config]");
            }
        }
        // Absent files and failed reads both arrive here, so callers cannot tell them apart.
        return new SchemaVersionDetectionResult() { FileExists = false };
    }
}
