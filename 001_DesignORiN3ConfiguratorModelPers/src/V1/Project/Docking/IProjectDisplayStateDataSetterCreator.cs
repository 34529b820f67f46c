/*
 * Supplies an IProjectDisplayStateElemSetter, which, being an IFileDataSetter, fits IFileReader's
 * hash-comparison read.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public interface IProjectDisplayStateDataSetterCreator
    {
        IProjectDisplayStateElemSetter CreateProjectDisplayStateElemSetter();
    }
}
