/*
 * Finds the schema version of an encrypted .ayconfig file by decrypting it, parsing it as untyped
 * JSON and reading its top-level "version" property. The result tells apart a missing file, a file
 * without a version (empty string) and a found version. A decryption or parse failure is logged
 * and reported the same way as a missing file.
 */
using Galvolix.Logging;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Managers;
using System.IO.Abstractions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Migration.Files.AyConfig.V1;

internal class AyConfigFileVersionDetector : ISchemaVersionDetector
{
    private IEncKeyManager _encKeyManager;
    public AyConfigFileVersionDetector(IEncKeyManager encKeyManager)
    {
        _encKeyManager = encKeyManager;
    }

    public async Task<SchemaVersionDetectionResult> DetectVersionAsync(IFileInfo file, CancellationToken cancellationToken)
    {
        var fileManager = new AyConfigFileManager(file, _encKeyManager);
        if (file.Exists)
        {
            try
            {
                var decryptedBytes = await fileManager.DecryptAsync(cancellationToken).ConfigureAwait(false);
                using var stream = new MemoryStream(decryptedBytes);
                // Parsing into JsonElement keeps the check independent of any versioned data
                // model.
                var jsonElement = await JsonManager.DeserializeAsync<JsonElement>(stream, [new JsonStringEnumConverter()], cancellationToken).ConfigureAwait(false);
                // The property lookup is case-sensitive, so "Version" would not match; a JSON null
                // value gives an empty version through the ?? fallback.
                if (jsonElement.TryGetProperty("version", out var version))
                {
                    return new()
                    {
                        FileExists = true,
                        SchemaVersion = version.GetString() ?? string.Empty,
                    };
                }

                return new()
                {
                    FileExists = true,
                    SchemaVersion = string.Empty,
                };
            }
            catch (Exception ex)
            {
                // A non-string "version" value makes GetString throw and ends up here as well, so
                // the caller sees FileExists = false even though the file is present.
                GalvolixLogger.LogError(ex, "Version detection failed. [file type=AyConfig]");
            }
        }

        return new()
        {
            FileExists = false,
        };
    }
}
