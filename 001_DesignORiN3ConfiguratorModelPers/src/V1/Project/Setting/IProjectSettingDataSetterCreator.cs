using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting
{
    /// <summary>
    /// プロジェクト設定データセットCreator
    /// </summary>
    public interface IProjectSettingDataSetterCreator
    {
        /// <summary>
        /// プロジェクト設定データセッタ生成
        /// </summary>
        /// <returns><see cref="IProjectElemSetter"/>インスタンス</returns>
        IProjectElemSetter CreateProjectDataElemSetter();

        /// <summary>
        /// ORiN3オブジェクト一覧データセッタ生成
        /// </summary>
        /// <returns><see cref="IORiN3ObjectsDataElemSetter"/>インスタンス</returns>
        IORiN3ObjectsDataElemSetter CreateORiN3ObjectsDataElemSetter();

        /// <summary>
        /// ORiN3オブジェクトツリーデータセッタ生成
        /// </summary>
        /// <returns><see cref="IORiN3ObjectsTreeElemSetter"/>インスタンス</returns>
        IORiN3ObjectsTreeElemSetter CreateORiN3ObjectsTreeElemSetter();
    }
}
