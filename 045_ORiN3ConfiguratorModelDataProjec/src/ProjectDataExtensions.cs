/*
 * Registers six project-data services (the projects vault, the project, workspace and
 * ORiN3-objects factories, the word database service and the telemetry endpoint creator) in the
 * dependency injection container as singletons, so every consumer gets one shared instance per
 * container.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;
using ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project
{
    public static class ProjectDataExtensions
    {
        /// <summary>
        /// Returns the same collection it was given, so host setup can chain further registrations;
        /// calling it twice adds the entries again, and the last one wins when one service is
        /// resolved.
        /// </summary>
        public static IServiceCollection AddProjectDataServices(this IServiceCollection services)
        {
            // The order of registrations does not matter, because the container builds each
            // instance and its constructor dependencies only when it is first requested.
            return services
                .AddSingleton<IProjectsVault, ProjectsVault>()
                .AddSingleton<IProjectDataFactory, ProjectDataFactory>()
                .AddSingleton<IWorkspaceDataFactory, WorkspaceDataFactory>()
                .AddSingleton<IORiN3ObjectsVaultFactory, ORiN3ObjectsVaultFactory>()
                .AddSingleton<IWordDBService, WordDBService>()
                .AddSingleton<ITelemetryEndpointDataCreator, TelemetryEndpointDataCreator>()
            ;
        }
    }
}
