namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ジョブの取得インターフェイス
    /// </summary>
    public interface IORiN3JobObtainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// ジョブのデータを取得する
        /// </summary>
        /// <returns>ジョブのデータのコレクション</returns>
        IEnumerable<IORiN3JobData> GetORiN3Jobs();

        /// <summary>
        /// 指定IDのジョブのデータを取得する
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ジョブのデータ。取得できない場合はnull</returns>
        IORiN3JobData GetORiN3Job(IId<IORiN3JobData> id);
    }
}
