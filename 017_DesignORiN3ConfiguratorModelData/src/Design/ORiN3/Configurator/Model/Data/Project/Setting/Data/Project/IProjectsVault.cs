/*
 * Contract of the store of open projects and what belongs to each: workspaces, one ORiN3 objects
 * vault per workspace, monitoring data, and an asynchronous refresh of the word database. Most
 * members come in pairs, one overload without a project or workspace id and one that names it
 * explicitly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project
{
    /// <summary>
    /// Holds the open projects, their workspaces, ORiN3 objects, display states and monitoring data.
    /// </summary>
    public partial interface IProjectsVault
    {
        bool IsUpdated { get; }

        IEnumerable<IProjectData> GetProjects();

        IProjectData GetProject(IId<IProjectData> projectId);

        IProjectData GetCurrentProject();

        void AddProject(IProjectData projectData);

        void RemoveProject(IId<IProjectData> projectId);

        void ClearProjects();

        void ChangeCurrentProject(IId<IProjectData> projectId);

        IEnumerable<IWorkspaceData> GetWorkspaces();

        IEnumerable<IWorkspaceData> GetWorkspaces(IId<IProjectData> projectId);

        IWorkspaceData GetWorkspace(IId<IWorkspaceData> workspaceId);

        IWorkspaceData GetWorkspace(IId<IProjectData> projectId, IId<IWorkspaceData> workspaceId);

        IWorkspaceData CreateWorkspace();

        IWorkspaceData CreateWorkspace(IId<IProjectData> projectId);

        /// <summary>
        /// Takes the id, difference key and creation time from the caller instead of creating new
        /// ones, matching the IDiffKeyDataCreator overload for values read from a file.
        /// </summary>
        IWorkspaceData CreateWorkspace(Guid workspaceId, IDiffKeyData diffKey, DateTime createdDateTime);

        IWorkspaceData CreateWorkspace(IId<IProjectData> projectId, Guid workspaceId, IDiffKeyData diffKey, DateTime createdDateTime);

        void RemoveWorkspace(IId<IWorkspaceData> workspaceId);

        void RemoveWorkspace(IId<IProjectData> projectId, IId<IWorkspaceData> workspaceId);

        IORiN3ObjectsVault CreateORiN3Objects(IId<IWorkspaceData> workspaceId);

        /// <summary>
        /// Follows the same pattern for an ORiN3 objects vault: the caller supplies the id, key and
        /// creation time, tied to the given workspace.
        /// </summary>
        IORiN3ObjectsVault CreateORiN3Objects(IId<IWorkspaceData> workspaceId, Guid orin3ObjectsId, IDiffKeyData diffKey, DateTime createdDatetime);

        IORiN3ObjectsVault GetORiN3Objects();

        IORiN3ObjectsVault GetORiN3Objects(IId<IWorkspaceData> workspaceId);

        IMonitoringDataVault GetMonitoringDataVault();

        IMonitoringDataVault GetMonitoringDataVault(IId<IProjectData> projectId);

        /// <summary>
        /// Asynchronous and cancellable; the token defaults to none.
        /// </summary>
        Task RefreshWordDBAsync(CancellationToken cancellationToken = default);
    }
}
