using System.IO.Abstractions;
using ORiN3.Configurator.Model.Persistence.Migration.Shared;

namespace ORiN3.Configurator.Model.Persistence.Migration.Contracts;

/// <summary>
/// 単一の移行ステップ契約です。
/// </summary>
internal abstract class SettingsStepMigration
{
    /// <summary>
    /// <see cref="SettingsStepMigration"/> の新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="key">版種別の組み合わせ。</param>
    protected SettingsStepMigration(VersionMigrationKey key)
    {
        this.Key = key;
    }

    /// <summary>
    /// マイグレーション対象となるバージョン組み合わせを示すキー。
    /// </summary>
    public VersionMigrationKey Key { get; }

    /// <summary>
    /// <paramref name="fromVersion"/> から次版へ移行を行います。
    /// 成功時は true、失敗時は false を返し、失敗理由は <paramref name="error"/> に示します。
    /// </summary>
    /// <param name="directory">移行対象のディレクトリ。</param>
    /// <param name="fromVersion">移行元の設定版。</param>
    /// <param name="error">移行失敗時のエラー内容。</param>
    /// <returns>移行結果。</returns>
    public abstract bool TryMigrate(IDirectoryInfo directory, Version fromVersion, out string error);
}
