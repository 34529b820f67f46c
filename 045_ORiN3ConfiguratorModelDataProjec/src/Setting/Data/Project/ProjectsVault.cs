/*
 * Keeps the data of each loaded project in dictionaries keyed by id: the project itself, its list
 * of workspaces, a display-state vault and a monitoring vault for each project, and an ORiN3
 * objects vault for each workspace. A current project id lets the parameterless overloads forward
 * to the overloads that take a project. The constructor seeds one empty project holding one
 * workspace with an objects vault, so the current-project accessors work straight after
 * construction. Removal disposes the vaults before dropping their entries. RefreshWordDBAsync
 * empties the word database and rebuilds it by walking the current project's workspaces and their
 * object trees recursively.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using Design.ORiN3.Configurator.ViewModel.Docking;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using ORiN3.Configurator.Model.Data.Project.WordDB;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Project
{
    /// <summary>
    /// プロジェクト保管クラス
    /// </summary>
    public class ProjectsVault : IProjectsVault
    {
        /// <summary>
        /// Used only by RefreshWordDBAsync, to delete and rewrite word database nodes.
        /// </summary>
        private readonly IWordDBService _wordDBService;
        private readonly IWorkspaceDataFactory _workspaceDataFactory;
        private readonly IORiN3ObjectsVaultFactory _orin3ObjectsVaultFactory;
        private readonly IProjectDisplayStateCreator _projectDisplayStateCreator;
        private readonly IProjectDisplayStateBuilder _projectDisplayStateBuilder;
        private readonly IMonitoringDataCreator _monitoringDataCreator;

        /// <summary>
        /// Set only through ChangeCurrentProject. RemoveProject and ClearProjects leave it holding
        /// the removed id, so ChangeCurrentProject must be called before any current-project
        /// accessor is used again.
        /// </summary>
        private IId<IProjectData> _currentProjectId;

        /// <summary>
        /// The dictionaries look up keys through the Equals and GetHashCode of IId. AddProject and
        /// RemoveProject keep the key sets of _projects, _workspaces and _projectDisplayStates in
        /// step; _monitoringData is filled alongside them on add.
        /// </summary>
        private readonly Dictionary<IId<IProjectData>, IProjectData> _projects = new Dictionary<IId<IProjectData>, IProjectData>();
        private readonly Dictionary<IId<IProjectData>, List<IWorkspaceData>> _workspaces = new Dictionary<IId<IProjectData>, List<IWorkspaceData>>();
        /// <summary>
        /// Keyed by workspace id rather than project id, so one dictionary holds the vaults of the
        /// workspaces of every project.
        /// </summary>
        private readonly Dictionary<IId<IWorkspaceData>, IORiN3ObjectsVault> _orin3Objects = new Dictionary<IId<IWorkspaceData>, IORiN3ObjectsVault>();
        private readonly Dictionary<IId<IProjectData>, IProjectDisplayStateVault> _projectDisplayStates = new Dictionary<IId<IProjectData>, IProjectDisplayStateVault>();
        private readonly Dictionary<IId<IProjectData>, IMonitoringDataVault> _monitoringData = new Dictionary<IId<IProjectData>, IMonitoringDataVault>();

        /// <summary>
        /// 編集中のプロジェクトか
        /// </summary>
        public bool IsUpdated => _projects[_currentProjectId].DiffKey.IsUpdated || ((IORiN3ObjectData)GetORiN3Objects()).DiffKey.IsUpdated;

        /// <summary>
        /// 各種インスタンス作成用コンストラクタ
        /// </summary>
        /// <param name="wordDBService"></param>
        /// <param name="projectDataFactory"></param>
        /// <param name="workspaceDataFactory"></param>
        /// <param name="orin3ObjectsVaultFactory"></param>
        /// <param name="projectDisplayStateCreator"></param>
        /// <param name="projectDisplayStateBuilder"></param>
        /// <param name="monitoringDataCreator"></param>
        public ProjectsVault(IWordDBService wordDBService, IProjectDataFactory projectDataFactory, IWorkspaceDataFactory workspaceDataFactory, IORiN3ObjectsVaultFactory orin3ObjectsVaultFactory, IProjectDisplayStateCreator projectDisplayStateCreator, IMonitoringDataCreator monitoringDataCreator, IProjectDisplayStateBuilder projectDisplayStateBuilder)
        {
            // projectDataFactory is not stored, because it is needed only below to create the
            // initial project.
            _wordDBService = wordDBService;
            _workspaceDataFactory = workspaceDataFactory;
            _orin3ObjectsVaultFactory = orin3ObjectsVaultFactory;
            _projectDisplayStateCreator = projectDisplayStateCreator;
            _monitoringDataCreator = monitoringDataCreator;
            _projectDisplayStateBuilder = projectDisplayStateBuilder;

            // 空のプロジェクトを作成して現在のプロジェクトにする
            var projectData = projectDataFactory.Create();
            // AddProject must run before CreateWorkspace, which indexes _workspaces by project id
            // and throws KeyNotFoundException if the entry is missing.
            AddProject(projectData);
            // _currentProjectId is still null here, so the equality check in ChangeCurrentProject
            // fails and the id is assigned.
            ChangeCurrentProject(projectData.Id);

            // 新規ワークスペースフォルダを作成して現在のワークスペースにする
            var workspaceData = CreateWorkspace(_currentProjectId);

            // 現在のワークスペースにORiN3Objectsを作成する
            CreateORiN3Objects(workspaceData.Id);
        }

        /// <summary>
        /// プロジェクト取得メソッド(複数)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IProjectData> GetProjects() => _projects.Values;

        /// <summary>
        /// プロジェクト取得メソッド(対象)
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public IProjectData GetProject(IId<IProjectData> projectId) => _projects[projectId];

        /// <summary>
        /// 現在のプロジェクト取得メソッド
        /// </summary>
        /// <returns></returns>
        public IProjectData GetCurrentProject() => GetProject(_currentProjectId);

        /// <summary>
        /// プロジェクト追加メソッド
        /// </summary>
        /// <param name="projectData"></param>
        public void AddProject(IProjectData projectData)
        {
            // Dictionary.Add throws ArgumentException on a duplicate id. Because _projects is
            // filled first, a duplicate throws before the other dictionaries are touched.
            _projects.Add(projectData.Id, projectData);
            _workspaces.Add(projectData.Id, new List<IWorkspaceData>());
            // Each project gets a newly built display state, so projects never share one
            // display-state vault.
            _projectDisplayStates.Add(projectData.Id, _projectDisplayStateCreator.Create(_projectDisplayStateBuilder.BuildProjectDisplayState()));
            _monitoringData.Add(projectData.Id, _monitoringDataCreator.CreateMonitoringData());
        }

        /// <summary>
        /// プロジェクト削除メソッド
        /// </summary>
        /// <param name="projectId"></param>
        public void RemoveProject(IId<IProjectData> projectId)
        {
            // The display-state vault is read by indexer, so the id must be present in that
            // dictionary. Monitoring data, by contrast, is looked up with TryGetValue and skipped
            // when absent.
            _projects.Remove(projectId);
            // Each vault is disposed before its entry is removed, so the dictionary never loses
            // its only reference to an undisposed vault.
            _projectDisplayStates[projectId].Dispose();
            _projectDisplayStates.Remove(projectId);
            if (_monitoringData.TryGetValue(projectId, out var monitoringData))
            {
                monitoringData.Dispose();
                _monitoringData.Remove(projectId);
            }

            // ToArray takes a snapshot because RemoveWorkspace removes items from this same List,
            // and enumerating a List while it changes throws InvalidOperationException.
            foreach (var workspace in GetWorkspaces(projectId).ToArray())
            {
                RemoveWorkspace(projectId, workspace.Id);
            }
            // Must come after the loop, since RemoveWorkspace reads _workspaces[projectId] and
            // would throw if the entry were already gone.
            _workspaces.Remove(projectId);
        }

        /// <summary>
        /// プロジェクトコレクションクリアメソッド
        /// </summary>
        public void ClearProjects()
        {
            // The keys are copied first because RemoveProject removes entries from _projects while
            // the loop runs.
            foreach (var id in _projects.Keys.ToArray())
            {
                RemoveProject(id);
            }
        }

        /// <summary>
        /// 現在のプロジェクト変更メソッド
        /// </summary>
        /// <param name="projectId"></param>
        public void ChangeCurrentProject(IId<IProjectData> projectId)
        {
            // A null id is ignored, and the same id again is a no-op, so the current id is never
            // set to null through this method.
            if (projectId is null || projectId.Equals(_currentProjectId)) { return; }

            _currentProjectId = projectId;
        }

        /// <summary>
        /// ワークスペースコレクション取得メソッド
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IWorkspaceData> GetWorkspaces() => GetWorkspaces(_currentProjectId);

        /// <summary>
        /// ワークスペースコレクション取得メソッド(指定したプロジェクト)
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public IEnumerable<IWorkspaceData> GetWorkspaces(IId<IProjectData> projectId) => _workspaces[projectId];

        /// <summary>
        /// ワークスペース取得メソッド(指定したワークスペース)
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <returns></returns>
        public IWorkspaceData GetWorkspace(IId<IWorkspaceData> workspaceId) => GetWorkspace(_currentProjectId, workspaceId);

        /// <summary>
        /// ワークスペース取得メソッド(指定したプロジェクト指定したワークスペース)
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="workspaceId"></param>
        /// <returns></returns>
        public IWorkspaceData GetWorkspace(IId<IProjectData> projectId, IId<IWorkspaceData> workspaceId) => GetWorkspaces(projectId).Single(it => it.Id.Equals(workspaceId));

        /// <summary>
        /// ワークスペース作成メソッド
        /// </summary>
        /// <returns></returns>
        public IWorkspaceData CreateWorkspace() => CreateWorkspace(_currentProjectId);

        /// <summary>
        /// ワークスペース作成メソッド(指定したプロジェクト)
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public IWorkspaceData CreateWorkspace(IId<IProjectData> projectId)
        {
            // No ORiN3 objects vault is created here. CreateORiN3Objects must be called for the
            // new workspace, as the constructor does, before GetORiN3Objects or RefreshWordDBAsync
            // reach it.
            var workspace = _workspaceDataFactory.Create();
            _workspaces[projectId].Add(workspace);
            return workspace;
        }

        /// <summary>
        /// ワークスペース作成メソッド(記憶可)
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <param name="diffKey"></param>
        /// <param name="createdDateTime"></param>
        /// <returns></returns>
        public IWorkspaceData CreateWorkspace(Guid workspaceId, IDiffKeyData diffKey, DateTime createdDateTime) => CreateWorkspace(_currentProjectId, workspaceId, diffKey, createdDateTime);

        /// <summary>
        /// ワークスペース作成メソッド(指定したプロジェクト)(記憶可)
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="workspaceId"></param>
        /// <param name="diffKey"></param>
        /// <param name="createdDateTime"></param>
        /// <returns></returns>
        public IWorkspaceData CreateWorkspace(IId<IProjectData> projectId, Guid workspaceId, IDiffKeyData diffKey, DateTime createdDateTime)
        {
            // Unlike the overload above, the factory receives a given id, diff key and creation
            // time, so a workspace can be recreated with stored values. An unknown projectId
            // throws KeyNotFoundException at the next line.
            var workspace = _workspaceDataFactory.Create(workspaceId, diffKey, createdDateTime);
            _workspaces[projectId].Add(workspace);
            return workspace;
        }

        /// <summary>
        /// ワークスペース削除メソッド
        /// </summary>
        /// <param name="workspaceId"></param>
        public void RemoveWorkspace(IId<IWorkspaceData> workspaceId) => RemoveWorkspace(_currentProjectId, workspaceId);

        /// <summary>
        /// ワークスペース削除メソッド(指定したプロジェクト)
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="workspaceId"></param>
        public void RemoveWorkspace(IId<IProjectData> projectId, IId<IWorkspaceData> workspaceId)
        {
            // Single throws InvalidOperationException if no workspace with this id is in the
            // project, or if more than one is. That happens before anything is disposed or
            // removed.
            var workspace = GetWorkspace(projectId, workspaceId);

            // ORiN3Objectsがあれば削除
            if (TryGetORiN3Objects(workspaceId, out var orin3ObjectsVault))
            {
                orin3ObjectsVault.Dispose();
                _orin3Objects.Remove(workspaceId);
            }

            // List.Remove removes the first element that equals this instance, the one that Single
            // just returned.
            _workspaces[projectId].Remove(workspace);
        }

        /// <summary>
        /// ORiN3Objects作成メソッド
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <returns></returns>
        public IORiN3ObjectsVault CreateORiN3Objects(IId<IWorkspaceData> workspaceId) => _orin3Objects[workspaceId] = _orin3ObjectsVaultFactory.Create();

        /// <summary>
        /// ORiN3Objects作成メソッド(記憶可)
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <param name="orin3ObjectsId"></param>
        /// <param name="diffKey"></param>
        /// <param name="createdDatetime"></param>
        /// <returns></returns>
        public IORiN3ObjectsVault CreateORiN3Objects(IId<IWorkspaceData> workspaceId, Guid orin3ObjectsId, IDiffKeyData diffKey, DateTime createdDatetime) => _orin3Objects[workspaceId] = _orin3ObjectsVaultFactory.Create(orin3ObjectsId, diffKey, createdDatetime);

        /// <summary>
        /// ORiN3Objects取得メソッド
        /// </summary>
        /// <returns></returns>
        public IORiN3ObjectsVault GetORiN3Objects() => GetORiN3Objects(_workspaces[_currentProjectId].Single().Id);

        /// <summary>
        /// ORiN3Objects取得メソッド(指定したワークスペース)
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <returns></returns>
        public IORiN3ObjectsVault GetORiN3Objects(IId<IWorkspaceData> workspaceId) => _orin3Objects[workspaceId];

        /// <summary>
        /// ORiN3Objects取得メソッド(指定したワークスペース)(可否)
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <param name="orin3ObjectsVault"></param>
        /// <returns></returns>
        private bool TryGetORiN3Objects(IId<IWorkspaceData> workspaceId, [NotNullWhen(true)] out IORiN3ObjectsVault orin3ObjectsVault) => _orin3Objects.TryGetValue(workspaceId, out orin3ObjectsVault);

        /// <summary>
        /// エディタ状態取得メソッド
        /// </summary>
        /// <returns></returns>
        public IProjectDisplayStateVault GetProjectDisplayStateVault() => GetProjectDisplayStateVault(GetCurrentProject().Id);

        /// <summary>
        /// エディタ状態取得メソッド(指定したプロジェクト)
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public IProjectDisplayStateVault GetProjectDisplayStateVault(IId<IProjectData> projectId) => _projectDisplayStates[projectId];

        /// <summary>
        /// 監視データ取得メソッド
        /// </summary>
        /// <returns></returns>
        public IMonitoringDataVault GetMonitoringDataVault() => GetMonitoringDataVault(GetCurrentProject().Id);

        /// <summary>
        /// 監視データ取得メソッド(指定したプロジェクト)
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public IMonitoringDataVault GetMonitoringDataVault(IId<IProjectData> projectId) => _monitoringData[projectId];

        /// <summary>
        /// WordDBデータを更新するメソッド
        /// </summary>
        /// <returns></returns>
        public async Task RefreshWordDBAsync(CancellationToken cancellationToken = default)
        {
            // Every node is deleted first, so afterwards the database holds only the nodes of the
            // current project's workspaces.
            await _wordDBService.DeleteNodesAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Only the current project is walked. Each of its workspaces must have an objects
            // vault, or the GetORiN3Objects indexer throws KeyNotFoundException.
            foreach (var workspace in GetWorkspaces())
            {
                var orin3s = GetORiN3Objects(workspace.Id).GetORiN3s();
                foreach (var orin3 in orin3s)
                {
                    // Each ORiN3 is written as a node keyed by the string form of its id, using an
                    // overload without a parent id.
                    await _wordDBService.ReplaceNodeAsync(orin3.Id.ToString(), orin3.Name, NodeAttributeType.ORiN3, orin3.Comment, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                    foreach (var orin3Object in orin3.GetChildren())
                    {
                        // Direct children use the ORiN3's id string as parent, and each recursive
                        // call then passes its own node id down to the next level.
                        await RefreshWordDBNodeAsync(orin3.Id.ToString(), orin3Object, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first and parent-first. For an ORiN3 A with child B and grandchild C, A is written
        /// in the caller, then B with parent A, then C with parent B.
        /// </summary>
        private async Task RefreshWordDBNodeAsync(string parentId, IORiN3ObjectData orin3Object, CancellationToken cancellationToken = default)
        {
            // The switcher receives the branch and the object, and RetValue is read afterwards.
            // The id, name, attribute, comment and child array used below all come from that
            // parameter.
            var parameterBranch = new ORiN3ObjectToWordDBParameterBranch();
            ORiN3ObjectTypeSwitcher.Execute(parameterBranch, orin3Object);
            var parameter = parameterBranch.RetValue;

            // The node is written before its children, so each level is replaced in the database
            // before the level beneath it.
            await _wordDBService.ReplaceNodeAsync(parameter.Id, parentId, parameter.Name, parameter.Attribute, parameter.Comment, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // The recursion ends at objects whose ChildrenDataArray is empty, and its depth
            // follows the depth of the object tree.
            foreach (var childOrin3Object in parameter.ChildrenDataArray)
            {
                await RefreshWordDBNodeAsync(parameter.Id, childOrin3Object, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            }
        }
    }
}
