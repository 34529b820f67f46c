using System;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// <see cref="ORiN3EventElem"/>のデータセットインターフェース
    /// </summary>
    public interface IORiN3EventElemSetter : IDataSetter<ORiN3EventElem>
    {
        /// <summary>
        /// オブジェクトID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// 名前
        /// </summary>
        string Name { get; }

        /// <summary>
        /// オブジェクトを使用するかどうか
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// 備考
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// ORiN上のオブジェクト名
        /// </summary>
        string ORiN3ObjectName { get; }

        /// <summary>
        /// インスタンス化するクラスのタイプ
        /// </summary>
        string Type { get; }

        /// <summary>
        /// 初期化オプション
        /// </summary>
        string Option { get; }

        /// <summary>
        /// 属性
        /// </summary>
        string Tag { get; }
    }
}
