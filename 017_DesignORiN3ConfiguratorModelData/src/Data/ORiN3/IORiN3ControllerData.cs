namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// コントローラの基底クラス
    /// </summary>
    public interface IORiN3ControllerData : IDisplayData, IData, IORiN3ControllerObtainer, IORiN3ParentData, IORiN3ObjectData, IORiN3ControllerRetainer, IORiN3ModuleObtainer, IORiN3ModuleRetainer, IORiN3EventObtainer, IORiN3EventRetainer, IORiN3FileObtainer, IORiN3FileRetainer, IORiN3JobObtainer, IORiN3JobRetainer, IORiN3StreamObtainer, IORiN3StreamRetainer, IORiN3VariableObtainer, IORiN3VariableRetainer
    {
        /// <summary>
        /// ID
        /// </summary>
        IId<IORiN3ControllerData> Id { get; }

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
