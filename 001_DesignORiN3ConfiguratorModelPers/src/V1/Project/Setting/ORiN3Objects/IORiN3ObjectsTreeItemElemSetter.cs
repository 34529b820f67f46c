using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// <see cref="ORiN3ObjectsTreeItemElem"/>のデータセットインターフェース
    /// </summary>
    public interface IORiN3ObjectsTreeItemElemSetter : IDataSetter<ORiN3ObjectsTreeItemElem>
    {
        /// <summary>
        /// ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// オブジェクトの区分
        /// </summary>
        ORiN3ObjectType ObjectType { get; }

        /// <summary>
        /// 子要素情報セッター
        /// </summary>
        IList<IORiN3ObjectsTreeItemElemSetter> ORiN3ObjectsTreeItemElemSetters { get; }
    }
}
