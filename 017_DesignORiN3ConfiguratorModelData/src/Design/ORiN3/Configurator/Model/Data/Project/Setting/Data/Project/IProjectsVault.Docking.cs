/*
 * Adds the project display state vault from the Galvolix docking library to IProjectsVault, with
 * and without a project id.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project
{
    public partial interface IProjectsVault
    {
        IProjectDisplayStateVault GetProjectDisplayStateVault();

        IProjectDisplayStateVault GetProjectDisplayStateVault(IId<IProjectData> projectId);
    }
}
