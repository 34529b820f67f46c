namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ファイルの取得インターフェイス
    /// </summary>
    public interface IORiN3FileObtainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// ファイルのデータを取得する
        /// </summary>
        /// <returns>ファイルのデータのコレクション</returns>
        IEnumerable<IORiN3FileData> GetORiN3Files();

        /// <summary>
        /// 指定IDのファイルのデータを取得する
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ファイルのデータ。取得できない場合はnull</returns>
        IORiN3FileData GetORiN3File(IId<IORiN3FileData> id);
    }
}
