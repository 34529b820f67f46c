namespace ORiN3.Configurator.Model.Persistence.Migration.Contracts
{
    /// <summary>
    /// アプリケーションオプションのバージョンを宣言するに使用します
    /// </summary>
    internal interface IVersionedSettingModel
    {
        /// <summary>
        /// 設定ファイルのバージョン
        /// </summary>
        byte SchemaVersion { get; }
    }
}
