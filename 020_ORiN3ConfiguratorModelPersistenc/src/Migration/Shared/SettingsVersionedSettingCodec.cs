/*
 * Turns setting JSON into typed versioned models and back. It picks a SettingSchemaDefinition from
 * a dictionary keyed by schema version and uses the one serializer given at construction. Failures
 * come back as false plus an error that names the file; exceptions from definitions are caught and
 * their messages appended.
 */
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using System.Text.Json;

namespace ORiN3.Configurator.Model.Persistence.Migration.Shared
{
    internal sealed class SettingsVersionedSettingCodec
    {
        private readonly Galvolix.CommonUtilities.IO.Persistence.Serializer _serializer;

        public SettingsVersionedSettingCodec(Galvolix.CommonUtilities.IO.Persistence.Serializer serializer)
        {
            _serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        }

        public bool TryDeserializeVersionedSetting<TModel>(
            string json,
            string fileName,
            IReadOnlyDictionary<int, SettingSchemaDefinition<TModel>> schemaDefinitions,
            byte schemaVersion,
            out TModel parsedSetting,
            out string error)
            where TModel : class, IVersionedSettingModel
        {
            // Assigned first so the out parameter is set on every false return; callers should
            // read it only after a true result.
            parsedSetting = default!;

            // The byte version widens to the int key, so version 1 looks up entry 1; an unknown
            // version fails before any model is created.
            if (!schemaDefinitions.TryGetValue(schemaVersion, out var schemaDefinition))
            {
                error = $"failed to parse {fileName}: schema version {schemaVersion} is not defined.";
                return false;
            }

            var candidate = schemaDefinition.CreateSettingModel();
            try
            {
                schemaDefinition.Deserialize(_serializer, json, candidate);
                // Compares the version the definition reports after parsing with the requested
                // one; for example, asking for 1 when the file's data information says 2 fails,
                // and the message gives both numbers.
                var actualVersion = schemaDefinition.GetSchemaVersion(candidate);
                if (actualVersion != schemaVersion)
                {
                    error = $"failed to parse {fileName}: expected schema version {schemaVersion} but the file contains version {actualVersion}.";
                    return false;
                }

                parsedSetting = candidate;
                error = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                error = $"failed to parse {fileName}: " + ex.Message;
                return false;
            }
        }

        public bool TrySerializeVersionedSetting<TModel>(
            TModel parsedSetting,
            string fileName,
            IReadOnlyDictionary<int, SettingSchemaDefinition<TModel>> schemaDefinitions,
            out string json,
            out string error)
            where TModel : class, IVersionedSettingModel
        {
            // The definition is chosen from the model's own SchemaVersion, so a V1 model is always
            // written with the V1 schema.
            if (!schemaDefinitions.TryGetValue(parsedSetting.SchemaVersion, out var schemaDefinition))
            {
                json = string.Empty;
                error = $"failed to serialize {fileName}: unsupported schema version {parsedSetting.SchemaVersion}.";
                return false;
            }

            try
            {
                json = schemaDefinition.Serialize(_serializer, parsedSetting);
                error = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                json = string.Empty;
                error = $"failed to serialize {fileName}: " + ex.Message;
                return false;
            }
        }

        public static bool TryValidateAsJson(string json, string fileName, out string error)
        {
            try
            {
                // Parsing only checks syntax; the document is disposed at once and nothing is
                // kept.
                using var _ = JsonDocument.Parse(json);
                error = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                error = $"failed to parse {fileName}: " + ex.Message;
                return false;
            }
        }
    }
}
