using System.Collections.Generic;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// <see cref="ORiN3ObjectsTreeElem"/>のデータセットインターフェース
    /// </summary>
    public interface IORiN3ObjectsTreeElemSetter : IFileDataSetter<ORiN3ObjectsTreeElem>
    {
        /// <summary>
        /// ツリーデータセット
        /// </summary>
        IList<IORiN3ObjectsTreeItemElemSetter> ORiN3ObjectsTreeItemElemSetters { get; }
    }
}
