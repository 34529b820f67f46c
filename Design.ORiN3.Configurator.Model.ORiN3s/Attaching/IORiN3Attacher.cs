using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using System.Threading;
using System.Threading.Tasks;
using ORiN3Data = Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.ORiN3s.Attaching
{
    /// <summary>
    /// Attaches the project's objects to their live objects and detaches them.
    /// </summary>
    public interface IORiN3Attacher
    {
        /// <summary>
        /// ORiN3 ルートオブジェクトに接続します。<br/>
        /// </summary>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(CancellationToken token);

        /// <summary>
        /// ORiN3 ルートオブジェクトに接続します。<br/>
        /// </summary>
        /// <param name="item">接続するオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(ORiN3Data.IORiN3RootObjectData item, CancellationToken token);

        /// <summary>
        /// ORiN3 ルートオブジェクトに接続します。<br/>
        /// ルートオブジェクトはこちらで指定した接続先エンドポイントに接続されます。<br/>
        /// </summary>
        /// <param name="item">接続するオブジェクトのデータ。</param>
        /// <param name="endpoint">接続先エンドポイント。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(ORiN3Data.IORiN3RootObjectData item, string endpoint, CancellationToken token);

        /// <summary>
        /// ORiN3 ルートオブジェクトを切り離します。<br/>
        /// </summary>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(CancellationToken token);

        /// <summary>
        /// ORiN3 ルートオブジェクトを切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3RootObjectData item, CancellationToken token);

        /// <summary>
        /// ORiN3 コントローラーを切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3ControllerData item, CancellationToken token);

        /// <summary>
        /// ORiN3 モジュールを切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3ModuleData item, CancellationToken token);

        /// <summary>
        /// ORiN3 イベントの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3EventData item, CancellationToken token);

        /// <summary>
        /// ORiN3 ファイルの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3FileData item, CancellationToken token);

        /// <summary>
        /// ORiN3 ジョブの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3JobData item, CancellationToken token);

        /// <summary>
        /// ORiN3 ストリームの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3StreamData item, CancellationToken token);

        /// <summary>
        /// ORiN3 変数の切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        Task DetachAsync(ORiN3Data.IORiN3VariableData item, CancellationToken token);

        /// <summary>
        /// 指定したデータに対応する ORiN3 オブジェクトの子要素キャッシュを取得します。<br/>
        /// </summary>
        /// <param name="item">キャッシュを取得するオブジェクトのデータ。</param>
        /// <returns>
        /// 子要素キャッシュ。
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// <paramref name="item"/> の型が不正。
        /// </exception>
        IChild[] GetChildrenCache(ORiN3Data.IORiN3ObjectData item);

        /// <summary>
        /// ORiN3 オブジェクトの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">オブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        /// <exception cref="InvalidOperationException">
        /// <paramref name="item"/> の型が不正。
        /// </exception>
        Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3ObjectData item, CancellationToken token);

        /// <summary>
        /// ORiN3 ルートオブジェクトの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">ルートオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3RootObjectData item, CancellationToken token);

        /// <summary>
        /// ORiN3 コントローラーの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">コントローラーのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3ControllerData item, CancellationToken token);

        /// <summary>
        /// ORiN3 モジュールの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">モジュールのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3ModuleData item, CancellationToken token);

        /// <summary>
        /// ORiN3 コントローラーに接続します。
        /// </summary>
        /// <param name="controller">接続するコントローラーの参照。</param>
        /// <param name="controllerData">接続するコントローラーのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(IController controller, ORiN3Data.IORiN3ControllerData controllerData, CancellationToken token);

        /// <summary>
        /// ORiN3 モジュールに接続します。
        /// </summary>
        /// <param name="module">接続するモジュールの参照。</param>
        /// <param name="moduleData">接続するモジュールのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(IModule module, ORiN3Data.IORiN3ModuleData moduleData, CancellationToken token);

        /// <summary>
        /// ORiN3 イベントに接続します。
        /// </summary>
        /// <param name="eventObj">接続するイベントの参照。</param>
        /// <param name="eventData">接続するイベントのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(IEvent eventObj, ORiN3Data.IORiN3EventData eventData, CancellationToken token);

        /// <summary>
        /// ORiN3 ファイルに接続します。
        /// </summary>
        /// <param name="file">接続するファイルの参照。</param>
        /// <param name="fileData">接続するファイルのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(IFile file, ORiN3Data.IORiN3FileData fileData, CancellationToken token);

        /// <summary>
        /// ORiN3 ジョブに接続します。
        /// </summary>
        /// <param name="job">接続するジョブの参照。</param>
        /// <param name="jobData">接続するジョブのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(IJob job, ORiN3Data.IORiN3JobData jobData, CancellationToken token);

        /// <summary>
        /// ORiN3 ストリームに接続します。
        /// </summary>
        /// <param name="stream">接続するストリームの参照。</param>
        /// <param name="streamData">接続するストリームのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(IStream stream, ORiN3Data.IORiN3StreamData streamData, CancellationToken token);

        /// <summary>
        /// ORiN3 変数に接続します。
        /// </summary>
        /// <param name="variable">接続する変数の参照。</param>
        /// <param name="variableData">接続する変数のデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        Task AttachAsync(IVariable variable, ORiN3Data.IORiN3VariableData variableData, CancellationToken token);
    }
}
