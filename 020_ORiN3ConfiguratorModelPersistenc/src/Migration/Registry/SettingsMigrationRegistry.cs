/*
 * Builds, once at construction, the two lookup tables the settings migration uses: bundle codecs
 * keyed by minor version, and step migrations keyed by source major/minor. Both registered codecs
 * share one SettingsVersionedSettingCodec and the same schema dictionaries. The constructor's
 * order matters, because building the step migrations reads the codec map. The resolver queries
 * this registry to validate folders and to find each migration step.
 */
using System.IO.Abstractions;
using Design.ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Persistence.Migration.Codec;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using ORiN3.Configurator.Model.Persistence.Migration.Schema.Definitions;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;
using ORiN3.Configurator.Model.Persistence.Migration.Steps;

namespace ORiN3.Configurator.Model.Persistence.Migration.Registry;

/// <summary>
/// 設定保存形式（バージョン）移行に必要な各種レジストリをまとめて初期化します。
/// </summary>
internal sealed class SettingsMigrationRegistry
{
    /// <summary>
    /// Keyed by minor only, because TryGetCodec ignores the major part of the version.
    /// </summary>
    private readonly IReadOnlyDictionary<int, AppVersionBundleCodec> _appVersionBundleCodecs;
    /// <summary>
    /// Each entry moves a settings folder from its key version up by one minor.
    /// </summary>
    private readonly IReadOnlyDictionary<VersionMigrationKey, SettingsStepMigration> _settingsStepMigrations;

    /// <summary>
    /// <see cref="SettingsMigrationRegistry"/> の新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="fileSystem">ファイルシステム。</param>
    /// <param name="applicationSetting">アプリ設定。</param>
    public SettingsMigrationRegistry(System.IO.Abstractions.IFileSystem fileSystem, IApplicationSetting applicationSetting)
    {
        // The codecs must be assigned first, because CreateStepMigrations indexes
        // _appVersionBundleCodecs when it builds the steps.
        this._appVersionBundleCodecs = CreateAppVersionBundleCodecs(fileSystem, applicationSetting);
        this._settingsStepMigrations = CreateStepMigrations();
    }

    /// <summary>
    /// 指定バージョンに対応する <see cref="AppVersionBundleCodec"/> を返します。
    /// </summary>
    /// <param name="version">取得したいアプリバージョン。</param>
    /// <param name="codec">取得した対応バージョンのコーデック。</param>
    /// <returns>対応バージョンが存在する場合は true。</returns>
    public bool TryGetCodec(Version version, out AppVersionBundleCodec codec)
    {
        // Only Minor is consulted, so versions 1.2 and 3.2 both get the codec under key 2. On a
        // miss, TryGetValue leaves codec at its default, which is null.
        return this._appVersionBundleCodecs.TryGetValue(version.Minor, out codec!);
    }

    /// <summary>
    /// 指定バージョンからの移行ロジック（<see cref="SettingsStepMigration"/>）を返します。
    /// </summary>
    /// <param name="fromVersion">移行元アプリバージョン。</param>
    /// <param name="stepMigration">取得した対応移行ロジック。</param>
    /// <returns>対応バージョンが存在する場合は true。</returns>
    public bool TryGetStepMigration(Version fromVersion, out SettingsStepMigration stepMigration)
    {
        // The key is the source version, so the (1,1) entry is the step that carries settings from
        // 1.1 to 1.2.
        var key = new VersionMigrationKey(fromVersion.Major, fromVersion.Minor);
        return this._settingsStepMigrations.TryGetValue(key, out stepMigration!);
    }

    /// <summary>
    /// Version情報から<see cref="AppVersionBundleCodec"/>を生成し、Dictionary形式で提供します。
    /// </summary>
    /// <param name="fileSystem">ファイルシステム。</param>
    /// <param name="applicationSetting">アプリ設定。</param>
    /// <returns>Minor版リビジョン→<see cref="AppVersionBundleCodec"/>のマップ。</returns>
    private static IReadOnlyDictionary<int, AppVersionBundleCodec> CreateAppVersionBundleCodecs(System.IO.Abstractions.IFileSystem fileSystem, IApplicationSetting applicationSetting)
    {
        // One codec instance, backed by one serializer, is shared by every bundle codec built
        // here.
        var defaultVersionedSettingSerializer = new SettingsVersionedSettingCodec(new Galvolix.CommonUtilities.IO.Persistence.Serializer());
        var v1AppOptionSchema = new AppOptionSchemaV1Definition();

        // Both app state definitions are registered, so an app state file in either schema can be
        // decoded.
        var v1AppStateSchema = new AppStateSchemaV1Definition();
        var currentAppStateSchema = new AppStateSchemaCurrentDefinition();

        // Maps are keyed by each definition's own SchemaVersion. Index initializers assign rather
        // than Add, so a repeated SchemaVersion would silently replace the earlier definition.
        var commonAppOptionSettings = new Dictionary<int, SettingSchemaDefinition<IAppOptionSchemaModel>>() { [v1AppOptionSchema.SchemaVersion] = v1AppOptionSchema, };
        var commonAppStateSettings = new Dictionary<int, SettingSchemaDefinition<IAppStateSchemaModel>>() { [v1AppStateSchema.SchemaVersion] = v1AppStateSchema, [currentAppStateSchema.SchemaVersion] = currentAppStateSchema, };

        // Minors 1 and 2 both use AppVersionBundleCodec_V1 with identical schema maps. They differ
        // only in the minor passed in, which changes the app state version argument.
        return new Dictionary<int, AppVersionBundleCodec>()
        {
            [1] = new AppVersionBundleCodec_V1(1, fileSystem, applicationSetting, defaultVersionedSettingSerializer, commonAppOptionSettings, commonAppStateSettings),
            [2] = new AppVersionBundleCodec_V1(2, fileSystem, applicationSetting, defaultVersionedSettingSerializer, commonAppOptionSettings, commonAppStateSettings),
        };
    }

    /// <summary>
    /// 個々のマイグレーションロジック（<see cref="SettingsStepMigration"/>）を生成し、Dictionary形式で提供します。
    /// </summary>
    /// <returns>Majorバージョン・Minorバージョン→<see cref="SettingsStepMigration"/>のマップ。</returns>
    private IReadOnlyDictionary<VersionMigrationKey, SettingsStepMigration> CreateStepMigrations()
    {
        // Only the 1.1 step is registered, so any other source version, such as 1.2, has no step
        // and migration from it fails in the resolver. The step receives the codecs for minors 1
        // and 2 from the already built map.
        return new Dictionary<VersionMigrationKey, SettingsStepMigration>()
        {
            // Version 1.1 -> 1.2
            [new VersionMigrationKey(1, 1)] = new AppStateV1ToCurrentStepMigration(_appVersionBundleCodecs[1], _appVersionBundleCodecs[2]),
        };
    }
}
