/*
 * Reads and writes the set of application settings files kept in one version's user folder. The
 * app option file is required, the app state file is optional, and the app config and package feed
 * files are optional raw JSON. TryLoad reads each file from the folder and decodes the two
 * versioned files through the shared codec, using the schema maps given at construction. It checks
 * that the two raw files are valid JSON, then packs all four results into an AppVersionBundle_V1.
 * TryWrite does the reverse, writing each part and deleting optional files whose value is null.
 */
using System.IO.Abstractions;
using System.Text;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
using ORiN3.Configurator.Model.Persistence.Migration.Schema.Models;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;

namespace ORiN3.Configurator.Model.Persistence.Migration.Codec;

/// <summary>
/// マイナーバージョン1を読み込み・書き込む<see cref="AppVersionBundleCodec"/>の具象クラス。
/// </summary>
internal sealed class AppVersionBundleCodec_V1 : AppVersionBundleCodec
{
    /// <summary>バージョン番号。</summary>
    private int _minor;

    /// <summary>
    /// <see cref="AppVersionBundleCodec_V1"/>のコンストラクタ。
    /// </summary>
    /// <param name="minor">バージョン番号。</param>
    /// <param name="fileSystem">ファイルシステム。</param>
    /// <param name="applicationSetting">アプリ固有設定ファイル名。</param>
    /// <param name="codec">設定ファイルの入出力を一元化するクラス。</param>
    /// <param name="appOptionSchemas">スキーマ名（<see cref="IAppOptionSchemaModel"/>）をキーに、各スキーマのロジック（<see cref="SettingSchemaDefinition{IAppOptionSchemaModel}"/>）を格納。</param>
    /// <param name="appStateSchemas">スキーマ名（<see cref="IAppStateSchemaModel"/>）をキーに、各スキーマのロジック（<see cref="SettingSchemaDefinition{IAppStateSchemaModel}"/>）を格納。</param>
    public AppVersionBundleCodec_V1(int minor, System.IO.Abstractions.IFileSystem fileSystem, IApplicationSetting applicationSetting, SettingsVersionedSettingCodec codec, IReadOnlyDictionary<int, SettingSchemaDefinition<IAppOptionSchemaModel>> appOptionSchemas, IReadOnlyDictionary<int, SettingSchemaDefinition<IAppStateSchemaModel>> appStateSchemas)
        : base(fileSystem, applicationSetting, codec)
    {
        // _minor is only returned through Minor and passed as the app state version argument. The
        // registry builds one instance per minor from the same schema maps.
        this._minor = minor;
        this._appOptionSchemas = appOptionSchemas;
        this._appStateSchemas = appStateSchemas;
    }

    /// <summary>
    /// バージョン番号。
    /// </summary>
    public override int Minor => this._minor;

    /// <summary>AppOptionデータの入出力を行うデータマップ。</summary>
    private readonly IReadOnlyDictionary<int, SettingSchemaDefinition<IAppOptionSchemaModel>> _appOptionSchemas;

    /// <summary>AppStateデータの入出力を行うデータマップ。</summary>
    private readonly IReadOnlyDictionary<int, SettingSchemaDefinition<IAppStateSchemaModel>> _appStateSchemas;

    /// <summary>
    /// ユーザールートディレクトリから<see cref="IAppVersionBundle"/>を読み込み、各スキーマ単位で読み込んだ後、利用側データ形式へ変換します。
    /// </summary>
    /// <param name="directory">設定ファイルを格納しているユーザールートディレクトリ。</param>
    /// <param name="bundle">取得<see cref="IAppVersionBundle"/>インスタンス。</param>
    /// <param name="error">エラーメッセージ。</param>
    /// <returns>成功時はTrue。</returns>
    public override bool TryLoad(IDirectoryInfo directory, out IAppVersionBundle bundle, out string error)
    {
        // bundle is assigned up front so every early return still sets the out parameter. Callers
        // must check the return value before using bundle.
        bundle = null!;
        var appOptionFile = this.GetFileInfo(directory, this._applicationSetting.AppOptionFileName);
        // Only the app option file is mandatory; a missing file fails the load, while the other
        // three files may be absent.
        if (!appOptionFile.Exists)
        {
            error = this._applicationSetting.AppOptionFileName + " is missing.";
            return false;
        }

        var appOptionJson = this._fileSystem.File.ReadAllText(appOptionFile.FullName, Encoding.UTF8);
        // The app option file is decoded against the app option schema map with a fixed version
        // argument of 1, whatever Minor is. On failure the codec has already filled error.
        if (!this._codec.TryDeserializeVersionedSetting(appOptionJson, appOptionFile.Name, this._appOptionSchemas, 1, out IAppOptionSchemaModel schemaAppOptionVersion, out error))
        {
            return false;
        }

        // Stays null when the app state file is absent, and the bundle is then built with a null
        // AppState.
        IAppStateSchemaModel? schemaAppStateVersion = null;
        var appStateFile = this.GetFileInfo(directory, this._applicationSetting.AppStateFileName);
        if (appStateFile.Exists)
        {
            var appStateJson = this._fileSystem.File.ReadAllText(appStateFile.FullName, Encoding.UTF8);
            // Unlike the app option call, the version argument here is this codec's Minor cast to
            // byte, for example 2 for the instance registered under key 2.
            if (!this._codec.TryDeserializeVersionedSetting(appStateJson, appStateFile.Name, this._appStateSchemas, (byte)this.Minor, out schemaAppStateVersion, out error))
            {
                return false;
            }
        }

        // A missing file returns null with an empty error, and only a present file that is not
        // valid JSON sets a message. That is why success is judged by error length and not by the
        // returned value.
        var appConfigJson = this.ReadOptionalJsonFile(directory, this._applicationSetting.AppConfigFileName, out error);
        if (error.Length != 0)
        {
            return false;
        }

        var packageFeedJson = this.ReadOptionalJsonFile(directory, this._applicationSetting.AppPackageFeedsFileName, out error);
        if (error.Length != 0)
        {
            return false;
        }

        // The bundle is created only after all four reads succeed, so a partly filled bundle is
        // never handed out.
        bundle = new AppVersionBundle_V1(schemaAppOptionVersion, schemaAppStateVersion, appConfigJson, packageFeedJson);

        error = string.Empty;
        return true;
    }

    /// <summary>
    /// <see cref="IAppVersionBundle"/>を指定のスキーマ形式（JSONファイル）にシリアライズして書き込む。
    /// </summary>
    /// <param name="directory">設定ファイルの出力先となるユーザールートディレクトリ。</param>
    /// <param name="bundle">対象バージョンの設定ファイルセット。</param>
    /// <param name="error">エラーメッセージ。</param>
    /// <returns>成功時はTrue。</returns>
    public override bool TryWrite(IDirectoryInfo directory, IAppVersionBundle bundle, out string error)
    {
        // Only the V1 bundle type is accepted. Any other type fails with a message naming the
        // actual type before any file is touched.
        if (bundle is not AppVersionBundle_V1 target)
        {
            error = $"expected {nameof(AppVersionBundle_V1)} but got {bundle.GetType().Name}.";
            return false;
        }

        // The app option data is serialized before anything is written, so a serialization failure
        // leaves the existing app option file unchanged.
        if (!this._codec.TrySerializeVersionedSetting(target.AppOption, this._applicationSetting.AppOptionFileName, this._appOptionSchemas, out var appOptionJson, out error))
        {
            return false;
        }

        var appOptionFile = this.GetFileInfo(directory, this._applicationSetting.AppOptionFileName);
        this._fileSystem.File.WriteAllText(appOptionFile.FullName, appOptionJson, Encoding.UTF8);

        var appStateFile = this.GetFileInfo(directory, this._applicationSetting.AppStateFileName);
        // A null AppState means the app state file should not exist, so the else branch deletes
        // any existing copy instead of writing one.
        if (target.AppState != null)
        {
            // If this serialization fails, the method returns false after the app option file has
            // already been written in this call.
            if (!this._codec.TrySerializeVersionedSetting(target.AppState, appStateFile.Name, this._appStateSchemas, out var appStateJson, out error))
            {
                return false;
            }

            this._fileSystem.File.WriteAllText(appStateFile.FullName, appStateJson, Encoding.UTF8);
        }
        else
        {
            this.WriteOptionalJsonFile(appStateFile, null);
        }

        // A null config or feed string deletes the file. A non-null string is written as given,
        // and no JSON check is made on this path.
        var appConfigFile = this.GetFileInfo(directory, this._applicationSetting.AppConfigFileName);
        this.WriteOptionalJsonFile(appConfigFile, target.AppConfigJson);

        var packageFeedFile = this.GetFileInfo(directory, this._applicationSetting.AppPackageFeedsFileName);
        this.WriteOptionalJsonFile(packageFeedFile, target.PackageFeedJson);

        error = string.Empty;
        return true;
    }
}
