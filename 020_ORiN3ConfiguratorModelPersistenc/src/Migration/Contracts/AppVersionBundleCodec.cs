using System.IO;
using System.IO.Abstractions;
using System.Text;
using Design.ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;

namespace ORiN3.Configurator.Model.Persistence.Migration.Contracts;

/// <summary>
/// 各マイナーバージョンの構成要素をまとめた<see cref="IAppVersionBundle"/>の入出力を行うクラスの基底クラス。
/// </summary>
internal abstract class AppVersionBundleCodec
{
    /// <summary>ファイルシステム。</summary>
    protected readonly IFileSystem _fileSystem;

    /// <summary>アプリ固有ファイル名。</summary>
    protected readonly IApplicationSetting _applicationSetting;

    /// <summary>設定ファイルの入出力を一元化するクラス。</summary>
    protected readonly SettingsVersionedSettingCodec _codec;

    /// <summary>
    /// Minorバージョン番号。
    /// </summary>
    public abstract int Minor { get; }

    /// <summary>
    /// ユーザールートディレクトリから各設定を読み込みます。
    /// </summary>
    /// <param name="directory">ユーザールートディレクトリ。</param>
    /// <param name="bundle">対象バージョンの設定ファイルセット。</param>
    /// <param name="error">エラーメッセージ。</param>
    /// <returns>成功時はTrue。</returns>
    public abstract bool TryLoad(IDirectoryInfo directory, out IAppVersionBundle bundle, out string error);

    /// <summary>
    /// ユーザールートディレクトリに各設定を書き込みます。
    /// </summary>
    /// <param name="directory">ユーザールートディレクトリ。</param>
    /// <param name="bundle">対象バージョンの設定ファイルセット。</param>
    /// <param name="error">エラーメッセージ。</param>
    /// <returns>成功時はTrue。</returns>
    public abstract bool TryWrite(IDirectoryInfo directory, IAppVersionBundle bundle, out string error);

    /// <summary>
    /// <see cref="AppVersionBundleCodec"/>のコンストラクタ。
    /// </summary>
    /// <param name="fileSystem">ファイルシステム。</param>
    /// <param name="applicationSetting">アプリ固有ファイル名。</param>
    /// <param name="codec">設定ファイルの入出力を一元化するクラス。</param>
    protected AppVersionBundleCodec(IFileSystem fileSystem, IApplicationSetting applicationSetting, SettingsVersionedSettingCodec codec)
    {
        _fileSystem = fileSystem;
        _applicationSetting = applicationSetting;
        _codec = codec;
    }

    /// <summary>
    /// ユーザールートディレクトリを基準に、指定名のファイル情報を取得する。
    /// </summary>
    /// <param name="directory">ユーザールートディレクトリ。</param>
    /// <param name="fileName">ファイル名。</param>
    /// <returns>ファイル情報。</returns>
    protected IFileInfo GetFileInfo(IDirectoryInfo directory, string fileName)
    {
        return this._fileSystem.FileInfo.New(this._fileSystem.Path.Combine(directory.FullName, fileName));
    }

    /// <summary>
    /// 任意のJSONファイルを読み込む。
    /// 対象ファイルが存在しない場合は成功エラーは空文字で <c>null</c> を返す。
    /// </summary>
    /// <param name="directory">ユーザールートディレクトリ。</param>
    /// <param name="fileName">任意ファイル名。</param>
    /// <param name="error">失敗時の理由。</param>
    /// <returns>取得したJSON文字列。存在しない場合は <c>null</c>。</returns>
    protected string? ReadOptionalJsonFile(IDirectoryInfo directory, string fileName, out string error)
    {
        var fileInfo = this.GetFileInfo(directory, fileName);
        if (!fileInfo.Exists)
        {
            error = string.Empty;
            return null;
        }

        // The text must be valid JSON. Its contents are returned unparsed, so these optional files
        // pass through a migration as they are.
        var json = this._fileSystem.File.ReadAllText(fileInfo.FullName, Encoding.UTF8);
        if (!SettingsVersionedSettingCodec.TryValidateAsJson(json, fileInfo.Name, out error))
        {
            return null;
        }

        error = string.Empty;
        return json;
    }

    /// <summary>
    /// 任意のJSONファイルを書き込む。
    /// 指定文字列が <c>null</c> の場合は対象ファイルを削除する。
    /// </summary>
    /// <param name="fileInfo">対象ファイル。</param>
    /// <param name="json">書き込む文字列。<c>null</c> の場合は削除を行う。</param>
    protected void WriteOptionalJsonFile(IFileInfo fileInfo, string? json)
    {
        // Null means the file should not exist. Deleting it keeps a migrated folder from holding a
        // stale copy of the file.
        if (json == null)
        {
            if (fileInfo.Exists)
            {
                this._fileSystem.File.Delete(fileInfo.FullName);
            }

            return;
        }

        this._fileSystem.File.WriteAllText(fileInfo.FullName, json, Encoding.UTF8);
    }
}
