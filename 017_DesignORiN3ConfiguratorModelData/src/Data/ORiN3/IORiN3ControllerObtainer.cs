namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// コントローラの取得インターフェイス
    /// </summary>
    public interface IORiN3ControllerObtainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// コントローラのデータを取得する
        /// </summary>
        /// <returns>コントローラのデータのコレクション</returns>
        IEnumerable<IORiN3ControllerData> GetORiN3Controllers();

        /// <summary>
        /// 指定IDのコントローラのデータを取得する
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>コントローラのデータ。取得できない場合はnull</returns>
        IORiN3ControllerData GetORiN3Controller(IId<IORiN3ControllerData> id);
    }
}
