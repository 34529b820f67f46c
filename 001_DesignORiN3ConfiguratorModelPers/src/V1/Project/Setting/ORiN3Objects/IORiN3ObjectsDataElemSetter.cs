using System;
using System.Collections.Generic;
using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// <see cref="ORiN3ObjectsDataElem"/>のデータセットインターフェース
    /// </summary>
    public interface IORiN3ObjectsDataElemSetter : IFileDataSetter<ORiN3ObjectsDataElem>
    {
        /// <summary>
        /// diff用キーデータセッター
        /// </summary>
        IDiffKeyElemSetter DiffKeyElemSetter { get; }

        /// <summary>
        /// ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// リモート接続情報セッター
        /// </summary>
        IList<IORiN3RemoteEngineElemSetter> ORiN3RemoteEngineElemSetters { get; }

        /// <summary>
        /// ルートオブジェクト定義情報セッター
        /// </summary>
        IList<IORiN3RootObjectElemSetter> ORiN3RootObjectElemSetters { get; }

        /// <summary>
        /// コントローラ定義情報セッター
        /// </summary>
        IList<IORiN3ControllerElemSetter> ORiN3ControllerElemSetters { get; }

        /// <summary>
        /// モジュール定義情報セッター
        /// </summary>
        IList<IORiN3ModuleElemSetter> ORiN3ModuleElemSetters { get; }

        /// <summary>
        /// 変数定義情報セッター
        /// </summary>
        IList<IORiN3VariableElemSetter> ORiN3VariableElemSetters { get; }

        /// <summary>
        /// イベント定義情報セッター
        /// </summary>
        IList<IORiN3EventElemSetter> ORiN3EventElemSetters { get; }

        /// <summary>
        /// ファイル定義情報セッター
        /// </summary>
        IList<IORiN3FileElemSetter> ORiN3FileElemSetters { get; }

        /// <summary>
        /// ジョブ定義情報セッター
        /// </summary>
        IList<IORiN3JobElemSetter> ORiN3JobElemSetters { get; }

        /// <summary>
        /// ストリーム定義情報セッター
        /// </summary>
        IList<IORiN3StreamElemSetter> ORiN3StreamElemSetters { get; }
    }
}
