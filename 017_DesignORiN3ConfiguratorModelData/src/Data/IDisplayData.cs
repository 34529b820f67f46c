namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data
{
    /// <summary>
    /// 表示に関するインターフェイス
    /// </summary>
    public interface IDisplayData : IData
    {
        /// <summary>
        /// ユーザーによって編集可能な名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// ユーザーによって編集可能なコメント
        /// </summary>
        string Comment { get; set; }
    }
}
