using System;
using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting
{
    /// <summary>
    /// <see cref="ProjectElem"/>のデータセットインターフェース
    /// </summary>
    public interface IProjectElemSetter : IFileDataSetter<ProjectElem>
    {
        /// <summary>
        /// diff用キーデータセッター
        /// </summary>
        IDiffKeyElemSetter DiffKeyElemSetter { get; }

        /// <summary>
        /// プロジェクトID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// プロジェクト名
        /// </summary>
        string Name { get; }

        /// <summary>
        /// プロジェクトの説明
        /// </summary>
        string Comment { get; }
    }
}
