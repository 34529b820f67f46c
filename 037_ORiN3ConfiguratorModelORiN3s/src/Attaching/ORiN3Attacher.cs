/*
 * Connects and disconnects live ORiN3 objects, finding each one's container by the Id of its
 * project data. The project vault supplies the data tree of root objects and their children, and
 * the container set holds the runtime objects. Attaching everything touches only root objects.
 * Detaching everything walks the whole tree depth first, detaching each parent before its children
 * and picking the overload for each child from its runtime type. The child-cache queries accept
 * only root, controller and module data. The typed attach overloads hand an already obtained
 * provider object to the container that matches the data.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Attaching;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Provider;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ORiN3Data = Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.ORiN3s.Attaching
{
    /// <summary>
    /// ORiN3 オブジェクトの接続処理を行うクラスです。<br/>
    /// </summary>
    internal class ORiN3Attacher : IORiN3Attacher
    {
        /// <summary>
        /// Source of the project data: the root-object list that the bulk attach and detach loops
        /// walk.
        /// </summary>
        private readonly IProjectsVault _projectsVault;
        /// <summary>
        /// Lookup of runtime containers by data Id; every attach, detach and cache call goes
        /// through it.
        /// </summary>
        private readonly IORiN3Containers _orin3Containers;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="projectsVault">プロジェクト構成情報。</param>
        /// <param name="orin3Containers">ORiN3 オブジェクトのコンテナ郡。</param>
        public ORiN3Attacher(IProjectsVault projectsVault, IORiN3Containers orin3Containers)
        {
            // Neither argument is checked for null, so a null one fails at its first use, not
            // here.
            _projectsVault = projectsVault;
            _orin3Containers = orin3Containers;
        }

        /// <summary>
        /// Casts the vault result to IORiN3Obtainer and takes its single entry; Single throws
        /// InvalidOperationException when there are zero entries or more than one, and the cast
        /// throws InvalidCastException if the object does not implement that interface.
        /// </summary>
        private ORiN3Data.IORiN3Data ORiN3Data => ((ORiN3Data.IORiN3Obtainer)_projectsVault.GetORiN3Objects()).GetORiN3s().Single();

        /// <summary>
        /// ORiN3 ルートオブジェクトに接続します。<br/>
        /// </summary>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(CancellationToken token)
        {
            // The cast and enumeration sit outside the try, so a vault object that is not an
            // IORiN3RootObjectObtainer throws to the caller before any root is attached.
            foreach (ORiN3Data.IORiN3RootObjectData i in ((ORiN3Data.IORiN3RootObjectObtainer)_projectsVault.GetORiN3Objects()).GetORiN3RootObjects())
            {
                // Each root is attached on its own: an exception from one root is discarded and
                // the loop goes on to the next. So the returned task completes normally even if
                // every root fails, and cancellation does not end the loop early, because
                // OperationCanceledException is caught as well.
                try
                {
                    // Only roots are attached here; controllers, modules and the other children
                    // are attached through the typed overloads further down.
                    await AttachAsync(i, token).ConfigureAwait(false);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// ORiN3 ルートオブジェクトに接続します。<br/>
        /// </summary>
        /// <param name="item">接続するオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(ORiN3Data.IORiN3RootObjectData item, CancellationToken token)
            => await _orin3Containers.GetORiN3RootObject(item.Id)
            .AttachAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ルートオブジェクトに接続します。<br/>
        /// ルートオブジェクトはこちらで指定した接続先エンドポイントに接続されます。<br/>
        /// </summary>
        /// <param name="item">接続するオブジェクトのデータ。</param>
        /// <param name="endpoint">接続先エンドポイント。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(ORiN3Data.IORiN3RootObjectData item, string endpoint, CancellationToken token)
            => await _orin3Containers.GetORiN3RootObject(item.Id)
            .AttachAsync(endpoint, token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ルートオブジェクトを切り離します。<br/>
        /// </summary>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(CancellationToken token)
        {
            // Same enumeration as the bulk attach, so an invalid cast or enumeration error reaches
            // the caller before any root is detached.
            foreach (ORiN3Data.IORiN3RootObjectData i in ((ORiN3Data.IORiN3RootObjectObtainer)_projectsVault.GetORiN3Objects()).GetORiN3RootObjects())
            {
                // A failure anywhere in a root's subtree ends the detach of that subtree, but the
                // loop then moves on to the next root; the exception is discarded.
                try
                {
                    // Resolves at compile time to the root-object overload, which recurses into
                    // all of that root's children.
                    await DetachAsync(i, token).ConfigureAwait(false);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// ORiN3 ルートオブジェクトを切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3RootObjectData item, CancellationToken token)
        {
            // The parent is detached before its children, so if this call throws, none of the
            // children are visited.
            await _orin3Containers.GetORiN3RootObject(item.Id)
                .DetachAsync(token).ConfigureAwait(false);

            // The cast to dynamic makes overload resolution run at run time, so each child goes to
            // the DetachAsync that matches its concrete type. Controllers and modules recurse
            // further, while events, files, jobs, streams and variables end the walk. A child type
            // that matches no overload, or more than one, throws a RuntimeBinderException.
            foreach (ORiN3Data.IORiN3ObjectData i in item.GetChildren())
                await DetachAsync((dynamic)i, token).ConfigureAwait(false);
        }

        /// <summary>
        /// ORiN3 コントローラーを切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3ControllerData item, CancellationToken token)
        {
            // Controller first, then its subtree, in the same order as for roots.
            await _orin3Containers.GetORiN3Controller(item.Id)
                .DetachAsync(token).ConfigureAwait(false);

            // Runtime dispatch again; for example, a controller with two modules that each hold
            // one variable is detached in the order controller, module, variable, module,
            // variable.
            foreach (ORiN3Data.IORiN3ObjectData i in item.GetChildren())
                await DetachAsync((dynamic)i, token).ConfigureAwait(false);
        }

        /// <summary>
        /// ORiN3 モジュールを切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3ModuleData item, CancellationToken token)
        {
            // Module first, then its subtree, in the same order as for roots and controllers.
            await _orin3Containers.GetORiN3Module(item.Id)
                .DetachAsync(token).ConfigureAwait(false);

            // A module's children can include further modules, and these recurse through this same
            // overload.
            foreach (ORiN3Data.IORiN3ObjectData i in item.GetChildren())
                await DetachAsync((dynamic)i, token).ConfigureAwait(false);
        }

        /// <summary>
        /// ORiN3 イベントの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3EventData item, CancellationToken token)
            => await _orin3Containers.GetORiN3Event(item.Id)
            .DetachAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ファイルの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3FileData item, CancellationToken token)
            => await _orin3Containers.GetORiN3File(item.Id)
            .DetachAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ジョブの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3JobData item, CancellationToken token)
            => await _orin3Containers.GetORiN3Job(item.Id)
            .DetachAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ストリームの切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3StreamData item, CancellationToken token)
            => await _orin3Containers.GetORiN3Stream(item.Id)
            .DetachAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 変数の切り離します。<br/>
        /// </summary>
        /// <param name="item">切り離すオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>切り離し完了を表すタスク。</returns>
        public async Task DetachAsync(ORiN3Data.IORiN3VariableData item, CancellationToken token)
            => await _orin3Containers.GetORiN3Variable(item.Id)
            .DetachAsync(token).ConfigureAwait(false);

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
        public IChild[] GetChildrenCache(ORiN3Data.IORiN3ObjectData item)
        {
            // Only root, controller and module containers hold a child cache; any other data type
            // throws. The arms are tested in order, so a data object implementing more than one of
            // these interfaces goes to the first that matches.
            IORiN3Container c = item switch
            {
                ORiN3Data.IORiN3RootObjectData data => _orin3Containers.GetORiN3RootObject(data.Id),
                ORiN3Data.IORiN3ControllerData data => _orin3Containers.GetORiN3Controller(data.Id),
                ORiN3Data.IORiN3ModuleData data => _orin3Containers.GetORiN3Module(data.Id),
                _ => throw new InvalidOperationException($"bad data type {item.GetType()}"),
            };
            // Reads the container's current cache without refreshing it; it reflects the last
            // RefreshChildrenCacheAsync call on that object.
            return c.ChildrenCache;
        }

        /// <summary>
        /// ORiN3 オブジェクトの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">オブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        /// <exception cref="InvalidOperationException">
        /// <paramref name="item"/> の型が不正。
        /// </exception>
        public async Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3ObjectData item, CancellationToken token)
        {
            // Same dispatch as GetChildrenCache, so the data types that can be refreshed are
            // exactly those whose cache can be read.
            IORiN3Container c = item switch
            {
                ORiN3Data.IORiN3RootObjectData data => _orin3Containers.GetORiN3RootObject(data.Id),
                ORiN3Data.IORiN3ControllerData data => _orin3Containers.GetORiN3Controller(data.Id),
                ORiN3Data.IORiN3ModuleData data => _orin3Containers.GetORiN3Module(data.Id),
                _ => throw new InvalidOperationException($"bad data type {item.GetType()}"),
            };
            // After this completes, GetChildrenCache for the same data returns the refreshed
            // children.
            await c.RefreshCacheAsync(token).ConfigureAwait(false);
        }

        /// <summary>
        /// ORiN3 ルートオブジェクトの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">ルートオブジェクトのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        public async Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3RootObjectData item, CancellationToken token)
            => await _orin3Containers.GetORiN3RootObject(item.Id).RefreshCacheAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 コントローラーの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">コントローラーのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        public async Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3ControllerData item, CancellationToken token)
            => await _orin3Containers.GetORiN3Controller(item.Id).RefreshCacheAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 モジュールの子要素キャッシュを更新します。<br/>
        /// </summary>
        /// <param name="item">モジュールのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>キャッシュ更新が完了したことを表すタスク。</returns>
        public async Task RefreshChildrenCacheAsync(ORiN3Data.IORiN3ModuleData item, CancellationToken token)
            => await _orin3Containers.GetORiN3Module(item.Id).RefreshCacheAsync(token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 コントローラーに接続します。
        /// </summary>
        /// <param name="controller">接続するコントローラーの参照。</param>
        /// <param name="controllerData">接続するコントローラーのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(IController controller, ORiN3Data.IORiN3ControllerData controllerData, CancellationToken token)
            => await _orin3Containers.GetORiN3Controller(controllerData.Id).AttachAsync(controller, token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 モジュールに接続します。
        /// </summary>
        /// <param name="module">接続するモジュールの参照。</param>
        /// <param name="moduleData">接続するモジュールのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(IModule module, ORiN3Data.IORiN3ModuleData moduleData, CancellationToken token)
            => await _orin3Containers.GetORiN3Module(moduleData.Id).AttachAsync(module, token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 イベントに接続します。
        /// </summary>
        /// <param name="eventObj">接続するイベントの参照。</param>
        /// <param name="eventData">接続するイベントのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(IEvent eventObj, ORiN3Data.IORiN3EventData eventData, CancellationToken token)
            => await _orin3Containers.GetORiN3Event(eventData.Id).AttachAsync(eventObj, token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ファイルに接続します。
        /// </summary>
        /// <param name="file">接続するファイルの参照。</param>
        /// <param name="fileData">接続するファイルのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(IFile file, ORiN3Data.IORiN3FileData fileData, CancellationToken token)
            => await _orin3Containers.GetORiN3File(fileData.Id).AttachAsync(file, token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ジョブに接続します。
        /// </summary>
        /// <param name="job">接続するジョブの参照。</param>
        /// <param name="jobData">接続するジョブのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(IJob job, ORiN3Data.IORiN3JobData jobData, CancellationToken token)
            => await _orin3Containers.GetORiN3Job(jobData.Id).AttachAsync(job, token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 ストリームに接続します。
        /// </summary>
        /// <param name="stream">接続するストリームの参照。</param>
        /// <param name="streamData">接続するストリームのデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(IStream stream, ORiN3Data.IORiN3StreamData streamData, CancellationToken token)
            => await _orin3Containers.GetORiN3Stream(streamData.Id).AttachAsync(stream, token).ConfigureAwait(false);

        /// <summary>
        /// ORiN3 変数に接続します。
        /// </summary>
        /// <param name="variable">接続する変数の参照。</param>
        /// <param name="variableData">接続する変数のデータ。</param>
        /// <param name="token">キャンセルトークン。</param>
        /// <returns>接続完了を表すタスク。</returns>
        public async Task AttachAsync(IVariable variable, ORiN3Data.IORiN3VariableData variableData, CancellationToken token)
        {
            // Unlike the other typed attach overloads, the variable overload does a second step
            // after attaching.
            var container = _orin3Containers.GetORiN3Variable(variableData.Id);
            // Attach comes first; if it throws, the wrapper below is not created.
            await container.AttachAsync(variable, token).ConfigureAwait(false);
            // Builds the container's wrapper around the provider variable just attached.
            container.CreateWrapperWithInnerObject(variable);
        }
    }
}
