using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ORiN3要素の生成インターフェイス
    /// </summary>
    public interface IORiN3ElementCreator
    {
        /// <summary>
        /// ORiN3データを生成する
        /// </summary>
        /// <param name="name">ORiN3の名称</param>
        /// <returns>生成したORiN3データ</returns>
        IORiN3Data CreateORiN3(string name);

        /// <summary>
        /// ORiN3データを生成する
        /// </summary>
        /// <param name="orin3Id">ORiN3のID</param>
        /// <param name="name">ORiN3の名称</param>
        /// <param name="comment">ORiN3のコメント</param>
        /// <param name="host">ORiN3ホスト</param>
        /// <param name="port">ORiN3のポート番号</param>
        /// <param name="manualPort">ORiN3のポート番号（手動）</param>
        /// <param name="manualPortSpecified">手動設定のポート指定の有効無効</param>
        /// <param name="protocol">プロトコル</param>
        /// <param name="certificateFile">証明書ファイルのパス</param>
        /// <param name="certificatePassword">証明書パスフレーズ</param>
        /// <returns>生成したORiN3データ</returns>
        IORiN3Data CreateORiN3(Guid orin3Id, string name, string comment, string host, int port, int manualPort, bool manualPortSpecified, ProtocolType protocol, string certificateFile, string certificatePassword);

        /// <summary>
        /// ORiN3のIDを生成する
        /// </summary>
        /// <param name="id">ORiN3のIDのGuid</param>
        IId<IORiN3Data> CreateORiN3Id(Guid id);

        /// <summary>
        /// ルートオブジェクトを生成する
        /// </summary>
        /// <param name="name">ルートオブジェクトの名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3RootObjectData CreateRootObject(string name);

        /// <summary>
        /// ルートオブジェクトを生成する
        /// </summary>
        IORiN3RootObjectData CreateRootObject(Guid rootObjectId, string name, bool isEnabled, string comment, string orin3ObjectName, string providerId, string version, string host, bool portAutoAllocationEnabled,
                                              int port, bool isThreadSafeMode, bool useRemoteEngineTelemetrySetting, string logLevel, ProtocolType protocol, bool specifyCertificate,
                                              string certificateFile, string certificatePassword, IEnumerable<ITelemetryEndpointData> telemetryEndpoints, IEnumerable<KeyValuePair<string, string>> extension);

        /// <summary>
        /// ルートオブジェクトのIdを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>ルートオブジェクトのId</returns>
        IId<IORiN3RootObjectData> CreateRootObjectId(Guid id);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3ControllerData CreateController(string name);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="controllerId">コントローラーID</param>
        /// <param name="name">コントローラー名</param>
        /// <param name="isEnabled">有効無効</param>
        /// <param name="comment">コメント</param>
        /// <param name="objectName">オブジェクト名</param>
        /// <param name="type">種別</param>
        /// <param name="option">オプション</param>
        /// <param name="tag">TAG</param>
        /// <returns>生成したデータ</returns>
        IORiN3ControllerData CreateController(Guid controllerId, string name, bool isEnabled, string comment, string objectName, string type, string option, string tag);

        /// <summary>
        /// コントローラーIdを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>コントローラーのId</returns>
        IId<IORiN3ControllerData> CreateControllerId(Guid id);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3ModuleData CreateModule(string name);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="moduleId">モジュールID</param>
        /// <param name="name">モジュール名</param>
        /// <param name="isEnabled">有効無効</param>
        /// <param name="comment">コメント</param>
        /// <param name="objectName">オブジェクト名</param>
        /// <param name="type">種別</param>
        /// <param name="option">オプション</param>
        /// <param name="tag">TAG</param>
        /// <returns>生成したデータ</returns>
        IORiN3ModuleData CreateModule(Guid moduleId, string name, bool isEnabled, string comment, string objectName, string type, string option, string tag);

        /// <summary>
        /// モジュールIdを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>モジュールのId</returns>
        IId<IORiN3ModuleData> CreateModuleId(Guid id);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3VariableData CreateVariable(string name);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="variableId">変数ID</param>
        /// <param name="name">変数名</param>
        /// <param name="isEnabled">有効無効</param>
        /// <param name="comment">コメント</param>
        /// <param name="orin3ObjectName">オブジェクト名</param>
        /// <param name="type">種別</param>
        /// <param name="option">オプション</param>
        /// <param name="valueType">変数値の型</param>
        /// <param name="tag">TAG</param>
        /// <returns>生成したデータ</returns>
        IORiN3VariableData CreateVariable(Guid variableId, string name, bool isEnabled, string comment, string orin3ObjectName, string type, string option, ORiN3VariableValueType valueType, string tag);

        /// <summary>
        /// 変数Idを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>変数のId</returns>
        IId<IORiN3VariableData> CreateVariableId(Guid id);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3EventData CreateEvent(string name);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="eventId">イベントID</param>
        /// <param name="name">イベント名</param>
        /// <param name="isEnabled">有効無効</param>
        /// <param name="comment">コメント</param>
        /// <param name="objcetName">オブジェクト名</param>
        /// <param name="type">種別</param>
        /// <param name="option">オプション</param>
        /// <param name="tag">TAG</param>
        /// <returns>生成したデータ</returns>
        IORiN3EventData CreateEvent(Guid eventId, string name, bool isEnabled, string comment, string objcetName, string type, string option, string tag);

        /// <summary>
        /// イベントIdを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>イベントのId</returns>
        IId<IORiN3EventData> CreateEventId(Guid id);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3FileData CreateFile(string name);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="fileId">ファイルID</param>
        /// <param name="name">ファイル名</param>
        /// <param name="isEnabled">有効無効</param>
        /// <param name="comment">コメント</param>
        /// <param name="objcetName">オブジェクト名</param>
        /// <param name="type">種別</param>
        /// <param name="option">オプション</param>
        /// <param name="tag">TAG</param>
        /// <returns>生成したデータ</returns>
        IORiN3FileData CreateFile(Guid fileId, string name, bool isEnabled, string comment, string objcetName, string type, string option, string tag);

        /// <summary>
        /// ファイルIdを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>ファイルのId</returns>
        IId<IORiN3FileData> CreateFileId(Guid id);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3JobData CreateJob(string name);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="jobId">ジョブ ID</param>
        /// <param name="name">ジョブ名</param>
        /// <param name="isEnabled">有効無効</param>
        /// <param name="comment">コメント</param>
        /// <param name="objcetName">オブジェクト名</param>
        /// <param name="type">種別</param>
        /// <param name="option">オプション</param>
        /// <param name="tag">TAG</param>
        /// <returns>生成したデータ</returns>
        IORiN3JobData CreateJob(Guid jobId, string name, bool isEnabled, string comment, string objcetName, string type, string option, string tag);

        /// <summary>
        /// ジョブIdを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>ジョブのId</returns>
        IId<IORiN3JobData> CreateJobId(Guid id);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>生成したデータ</returns>
        IORiN3StreamData CreateStream(string name);

        /// <summary>
        /// 下位の要素オブジェクトを生成する
        /// </summary>
        /// <param name="streamId">ストリームID</param>
        /// <param name="name">ストリーム名</param>
        /// <param name="isEnabled">有効無効</param>
        /// <param name="comment">コメント</param>
        /// <param name="objcetName">オブジェクト名</param>
        /// <param name="type">種別</param>
        /// <param name="option">オプション</param>
        /// <param name="tag">TAG</param>
        /// <returns>生成したデータ</returns>
        IORiN3StreamData CreateStream(Guid streamId, string name, bool isEnabled, string comment, string objcetName, string type, string option, string tag);

        /// <summary>
        /// ストリームIdを作成する。
        /// </summary>
        /// <param name="id">元となるGuid</param>
        /// <returns>ストリームのId</returns>
        IId<IORiN3StreamData> CreateStreamId(Guid id);
    }
}
