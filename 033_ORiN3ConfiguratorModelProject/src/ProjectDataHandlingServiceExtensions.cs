/*
 * Registers the project handler and the project, setting, display-state and monitoring readers and
 * writers as singletons. Every consumer therefore shares one instance of each, so the reader's
 * semaphore and the handler's current-project state apply to the whole application.
 */
using Design.ORiN3.Configurator.Model.Project;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.Model.Project;

public static class ProjectDataHandlingServiceExtensions
{
    public static IServiceCollection AddProjectDataHandlingServices(this IServiceCollection services)
    {
        // The discard drops the chained return value; the same collection is returned below for
        // further chaining.
        _ = services
            .AddSingleton<IProjectDataHandler, ProjectDataHandler>()
            .AddSingleton<IProjectDataReader, ProjectDataReader>()
            .AddSingleton<IProjectDataWriter, ProjectDataWriter>()
            .AddSingleton<IProjectDisplayStateDataReader, ProjectDisplayStateDataReader>()
            .AddSingleton<IProjectDisplayStateDataWriter, ProjectDisplayStateDataWriter>()
            .AddSingleton<IProjectSettingDataWriter, ProjectSettingDataWriter>()
            .AddSingleton<IProjectSettingDataReader, ProjectSettingDataReader>()
            .AddSingleton<IProjectMonitoringDataReader, ProjectMonitoringDataReader>()
            .AddSingleton<IProjectMonitoringDataWriter, ProjectMonitoringDataWriter>()
            ;

        return services;
    }
}
