using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence;

namespace ORiN3.Configurator.Model.Persistence.Migration.Contracts;

/// <summary>
/// スキーマごとの定義を表現するベースクラス。
/// </summary>
/// <typeparam name="TModel">定義対象のスキーマ種類。</typeparam>
internal abstract class SettingSchemaDefinition<TModel> where TModel : class, IVersionedSettingModel
{
    /// <summary>
    /// スキーマの種類を表すバージョン番号。
    /// </summary>
    public abstract byte SchemaVersion { get; }

    /// <summary>
    /// 対象スキーマ種別のモデルインスタンスを生成します。
    /// </summary>
    /// <returns>スキーマ種別初期化済みのモデルインスタンス。</returns>
    public abstract TModel CreateSettingModel();

    /// <summary>
    /// 指定したスキーマの種類に対応するバージョン番号を取得する。
    /// </summary>
    /// <param name="model">種類を確認する対象のモデル。</param>
    /// <returns>指定したスキーマの種類に対応するバージョン番号。</returns>
    public abstract byte GetSchemaVersion(TModel model);

    /// <summary>
    /// 指定のJSON文字列を対象のモデルに書き込む。
    /// </summary>
    /// <param name="serializer">JSONパーサ。</param>
    /// <param name="json">書き込むJSON文字列。</param>
    /// <param name="model">書き込み先のモデル。</param>
    public abstract void Deserialize(Serializer serializer, string json, TModel model);

    /// <summary>
    /// 対象のモデルをJSON文字列に変換する。
    /// </summary>
    /// <param name="serializer">JSONパーサ。</param>
    /// <param name="model">変換元の設定ファイル。</param>
    /// <returns>指定条件でシリアライズしたJSON文字列。</returns>
    public abstract string Serialize(Serializer serializer, TModel model);
}
