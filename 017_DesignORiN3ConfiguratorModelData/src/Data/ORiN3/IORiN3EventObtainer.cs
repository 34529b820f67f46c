namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// イベントの取得インターフェイス
    /// </summary>
    public interface IORiN3EventObtainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// イベントのデータを取得する
        /// </summary>
        /// <returns>イベントのデータのコレクション</returns>
        IEnumerable<IORiN3EventData> GetORiN3Events();

        /// <summary>
        /// 指定IDのイベントのデータを取得する
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>イベントのデータ。取得できない場合はnull</returns>
        IORiN3EventData GetORiN3Event(IId<IORiN3EventData> id);
    }
}
