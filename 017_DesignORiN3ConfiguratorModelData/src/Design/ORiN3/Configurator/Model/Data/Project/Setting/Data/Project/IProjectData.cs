using System;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project
{
    /// <summary>
    /// A project: name, comment and creation time, with its difference key.
    /// </summary>
    public interface IProjectData : ITopLevelData
    {
        IId<IProjectData> Id { get; }

        IDiffKeyData DiffKey { get; }

        string? Name { get; set; }

        string? Comment { get; set; }

        DateTime CreatedDateTime { get; }
    }

    public interface IProjectDataFactory
    {
        IProjectData Create();

        IProjectData Create(Guid projectId, IDiffKeyDataUpdatable diffKey, string? name, string? comment, DateTime createdDatetime);
    }
}
