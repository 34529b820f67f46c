/*
 * Builds an IDataGetter over ProjectDisplayStateElem from a Galvolix docking IProjectDisplayState,
 * the kind of getter IFileWriter.WriteAsync takes.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public interface IProjectDisplayStateDataGetterCreator
    {
        IDataGetter<ProjectDisplayStateElem> CreateProjectDisplayStateElemGetter(IProjectDisplayState projectDisplayState);
    }
}
