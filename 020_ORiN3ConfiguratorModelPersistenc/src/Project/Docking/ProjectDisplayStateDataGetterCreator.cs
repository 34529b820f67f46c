/*
 * Wraps a project display state in a ProjectDisplayStateElemGetter, giving serialization a getter
 * for its top-level elements; each call makes a new getter, and a null state throws
 * ArgumentNullException from that getter's constructor.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

public class ProjectDisplayStateDataGetterCreator : IProjectDisplayStateDataGetterCreator
{
    public IDataGetter<ProjectDisplayStateElem> CreateProjectDisplayStateElemGetter(IProjectDisplayState projectDisplayState)
    {
        return new ProjectDisplayStateElemGetter(projectDisplayState);
    }
}
