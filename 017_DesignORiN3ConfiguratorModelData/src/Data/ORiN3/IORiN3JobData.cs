namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ジョブのインターフェイス
    /// </summary>
    public interface IORiN3JobData : IDisplayData, IData, IORiN3ObjectData
    {
        /// <summary>
        /// ID
        /// </summary>
        IId<IORiN3JobData> Id { get; }

        /// <summary>
        /// 有効状態
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// オブジェクト名
        /// </summary>
        string ORiN3ObjectName { get; set; }

        /// <summary>
        /// 種別
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// オプション
        /// </summary>
        string Option { get; set; }

        /// <summary>
        /// TAG
        /// </summary>
        string Tag { get; set; }
    }
}
