/*
 * Hands out an empty ProjectDisplayStateElemSetter for reading a project display state; each call
 * returns a fresh instance, so the children one read collects never appear in another.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

public class ProjectDisplayStateDataSetterCreator : IProjectDisplayStateDataSetterCreator
{
    public IProjectDisplayStateElemSetter CreateProjectDisplayStateElemSetter()
    {
        return new ProjectDisplayStateElemSetter();
    }
}
