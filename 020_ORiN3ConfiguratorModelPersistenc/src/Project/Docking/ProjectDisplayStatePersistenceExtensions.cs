/*
 * Registers the getter and setter factories for project display state as singletons and returns
 * the same collection for chaining. Neither factory holds state, so one shared instance per
 * container serves every request.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

public static class ProjectDisplayStatePersistenceExtensions
{
    public static IServiceCollection AddProjectDisplayStatePersistenceService(this IServiceCollection services)
    {
        return services.AddSingleton<IProjectDisplayStateDataGetterCreator, ProjectDisplayStateDataGetterCreator>()
            .AddSingleton<IProjectDisplayStateDataSetterCreator, ProjectDisplayStateDataSetterCreator>();
    }


}
