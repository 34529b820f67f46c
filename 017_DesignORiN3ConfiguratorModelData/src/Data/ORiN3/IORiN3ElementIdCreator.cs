namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ORiN3要素ID 生成インターフェイス
    /// </summary>
    public interface IORiN3ElementIdCreator
    {
        /// <summary>
        /// ORiN3ルートオブジェクト ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3ルートオブジェクト ID</returns>
        IId<IORiN3RootObjectData> CreateORiN3RootObjectId(Guid id);

        /// <summary>
        /// 空データのORiN3ルートオブジェクト IDを生成する。
        /// </summary>
        /// <returns>ORiN3ルートオブジェクト ID</returns>
        IId<IORiN3RootObjectData> CreateEmptyORiN3RootObjectId();

        /// <summary>
        /// ORiN3コントローラ ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3コントローラ ID</returns>
        IId<IORiN3ControllerData> CreateORiN3ControllerId(Guid id);

        /// <summary>
        /// 空データのORiN3コントローラ IDを生成する。
        /// </summary>
        /// <returns>ORiN3コントローラ ID</returns>
        IId<IORiN3ControllerData> CreateEmptyORiN3ControllerId();

        /// <summary>
        /// ORiN3モジュール ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3モジュール ID</returns>
        IId<IORiN3ModuleData> CreateORiN3ModuleId(Guid id);

        /// <summary>
        /// 空データのORiN3モジュール IDを生成する。
        /// </summary>
        /// <returns>ORiN3モジュール ID</returns>
        IId<IORiN3ModuleData> CreateEmptyORiN3ModuleId();

        /// <summary>
        /// ORiN3変数 ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3変数 ID</returns>
        IId<IORiN3VariableData> CreateORiN3VariableId(Guid id);

        /// <summary>
        /// 空データのORiN3変数 IDを生成する。
        /// </summary>
        /// <returns>ORiN3変数 ID</returns>
        IId<IORiN3VariableData> CreateEmptyORiN3VariableId();

        /// <summary>
        /// ORiN3イベント ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3イベント ID</returns>
        IId<IORiN3EventData> CreateORiN3EventId(Guid id);

        /// <summary>
        /// 空データのORiN3イベント IDを生成する。
        /// </summary>
        /// <returns>ORiN3イベント ID</returns>
        IId<IORiN3EventData> CreateEmptyORiN3EventId();

        /// <summary>
        /// ORiN3ファイル ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3ファイル ID</returns>
        IId<IORiN3FileData> CreateORiN3FileId(Guid id);

        /// <summary>
        /// 空データのORiN3ファイル IDを生成する。
        /// </summary>
        /// <returns>ORiN3ファイル ID</returns>
        IId<IORiN3FileData> CreateEmptyORiN3FileId();

        /// <summary>
        /// ORiN3ジョブ ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3ジョブ ID</returns>
        IId<IORiN3JobData> CreateORiN3JobId(Guid id);

        /// <summary>
        /// 空データのORiN3ジョブ IDを生成する。
        /// </summary>
        /// <returns>ORiN3ジョブ ID</returns>
        IId<IORiN3JobData> CreateEmptyORiN3JobId();

        /// <summary>
        /// ORiN3ストリーム ID を生成する。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ORiN3ストリーム ID</returns>
        IId<IORiN3StreamData> CreateORiN3StreamId(Guid id);

        /// <summary>
        /// 空データのORiN3ストリーム IDを生成する。
        /// </summary>
        /// <returns>ORiN3ストリーム ID</returns>
        IId<IORiN3StreamData> CreateEmptyORiN3StreamId();
    }
}
