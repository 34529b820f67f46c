/*
 * Moves stored app settings from the version 1 layout to the current one for a single directory.
 * The source codec loads the stored bundle, and any bundle that is not the V1 type fails with an
 * error. If its app state is the V1 model, the state is written to JSON through the V1 schema, the
 * package source section is reshaped, and the JSON is read back into a current-schema setter. The
 * resulting bundle is then written by the target codec.
 */
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using ORiN3.Configurator.Model.Persistence.Migration.Schema.Models;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;
using ORiN3.Configurator.Model.Persistence.App.AppState;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;
using System.Text.Json.Nodes;

using System.IO.Abstractions;

namespace ORiN3.Configurator.Model.Persistence.Migration.Steps;

internal sealed class AppStateV1ToCurrentStepMigration : SettingsStepMigration
{
    /// <summary>
    /// Shared by every instance and used for both serialization and deserialization, so the JSON
    /// written from the V1 schema is read back in the same format.
    /// </summary>
    private static readonly IFormatter _formatter = new JsonFormatter();

    private readonly AppVersionBundleCodec _sourceCodec;
    private readonly AppVersionBundleCodec _targetCodec;

    /// <summary>
    /// Migrates the settings written by the source codec's minor version (major 1) into the target codec's form.
    /// </summary>
    public AppStateV1ToCurrentStepMigration(AppVersionBundleCodec sourceCodec, AppVersionBundleCodec targetCodec)
        : base(new VersionMigrationKey(1, sourceCodec.Minor))
    {
        _sourceCodec = sourceCodec;
        _targetCodec = targetCodec;
    }

    public override bool TryMigrate(IDirectoryInfo directory, Version fromVersion, out string error)
    {
        // On failure `error` is already set by the codec and the directory is left untouched.
        if (!_sourceCodec.TryLoad(directory, out var bundle, out error))
        {
            return false;
        }

        if (bundle is not AppVersionBundle_V1 v1)
        {
            error = $"expected {nameof(AppVersionBundle_V1)} but got {bundle.GetType().Name}.";
            return false;
        }

        var current = MigrateBundle(v1);
        // Returns the target codec's result, so a write failure surfaces through `error` and not
        // as an exception.
        return _targetCodec.TryWrite(directory, current, out error);
    }

    private static AppVersionBundle_V1 MigrateBundle(AppVersionBundle_V1 bundle)
    {
        // A bundle whose app state is not the V1 model is returned unchanged but still written by
        // the caller.
        if (bundle.AppState is not AppStateSchemaV1Model appStateV1)
        {
            return bundle;
        }

        var serializer = new Serializer();
        var json = serializer.Serialize<Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1.AppStateElem>(
            SettingsMigrationDataGetterFactory.CreateAppStateV1Getter(appStateV1.Setter),
            _formatter);
        // Parsing must give a JSON object, because a null or non-object root leaves nothing to
        // reshape and throws.
        if (JsonNode.Parse(json)?.AsObject() is not { } root)
        {
            throw new DataSerializationException("Failed to parse app state json during 1.1->1.2 migration.");
        }

        if (root.TryGetPropertyValue("PackageSourceState", out var packageSourceStateNode) &&
            packageSourceStateNode is JsonObject packageSourceState)
        {
            // A missing or null flag becomes false, and a non-boolean JSON value makes GetValue
            // throw.
            var includePrerelease = packageSourceState["IncludePrerelease"]?.GetValue<bool>() ?? false;
            // Example: {"IncludePrerelease":true} becomes
            // {"IncludePrerelease":true,"IncludeIncompatible":false,"IncludeUninstalled":true}.
            // Without these keys the current schema would have to fall back to its defaults.
            packageSourceState["IncludeIncompatible"] = false;
            packageSourceState["IncludeUninstalled"] = true;
            packageSourceState["IncludePrerelease"] = includePrerelease;
        }

        var setter = new AppStateElemSetter();
        // The edited JSON is read against the current AppStateElem schema, not the V1 one, and
        // fills the setter that becomes the new app state.
        serializer.Deserialize<Design.ORiN3.Configurator.Model.Persistence.App.AppState.AppStateElem>(root.ToJsonString(), setter, _formatter);
        // The with-expression returns a new bundle that differs only in AppState, so the loaded
        // bundle is not changed.
        return bundle with { AppState = new AppStateSchemaCurrentModel(setter) };
    }
}
