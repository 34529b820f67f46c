using System;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace
{
    /// <summary>
    /// A workspace of a project; it holds one ORiN3 objects tree.
    /// </summary>
    public interface IWorkspaceData : ITopLevelData
    {
        IId<IWorkspaceData> Id { get; }

        IDiffKeyData DiffKey { get; }

        DateTime CreatedDateTime { get; }

        string? Name { get; set; }

        string? Comment { get; set; }
    }

    public interface IWorkspaceDataFactory
    {
        IWorkspaceData Create();

        IWorkspaceData Create(Guid projectId, IDiffKeyData diffKey, DateTime createdDateTime);
    }
}
