/*
 * Supplies the current project's top-level fields by ProjectElem member. It returns nested getters
 * for the data-information and diff-key parts and plain values for id, name and comment.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting
{
    internal class ProjectElemGetter : IDataGetter<ProjectElem>
    {
        private IProjectsVault _projectsVault;

        public ProjectElemGetter(IProjectsVault projectsVault)
        {
            _projectsVault = projectsVault;
        }

        public object Get(ProjectElem dataType)
        {
            // Fetched on every call rather than in the constructor, so the singleton getter
            // reports the project that is current at that moment.
            var projectData = _projectsVault.GetCurrentProject();
            // Any other ProjectElem value throws ProjectDataSerializationException naming the
            // unsupported element.
            return dataType switch
            {
                ProjectElem.DataInformationElem => new DataInformationElemGetter(projectData.CreatedDateTime, nameof(ProjectElem)),
                ProjectElem.Diffkey => new DiffKeyElemGetter(projectData.DiffKey),
                ProjectElem.Id => projectData.Id,
                ProjectElem.Name => projectData.Name,
                ProjectElem.Comment => projectData.Comment,
                _ => throw new ProjectDataSerializationException($"{nameof(ProjectElemGetter)} does not support {dataType}."),
            };
        }
    }
}
