/*
 * Registers the persistence services in a dependency-injection container. These cover file reading
 * and writing, getters that supply project, ORiN3 object, object-tree and monitoring data, and a
 * factory that creates project-setting setters. They also include application settings, the
 * settings migration registry and a settings directory resolver. Every service is a singleton, so
 * one instance is shared by all consumers for the container's lifetime.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Persistence.Migration.Registry;
using ORiN3.Configurator.Model.Persistence.Migration.Resolution;
using ORiN3.Configurator.Model.Persistence.Project.Monitoring;
using ORiN3.Configurator.Model.Persistence.Project.Setting;
using ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;
using ProjectElem = Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ProjectElem;

namespace ORiN3.Configurator.Model.Persistence
{
    /// <summary>
    /// Provides extension methods for registering persistence-related services into the application.
    /// </summary>
    public static class PersistenceExtensions
    {
        /// <summary>
        /// Registers application persistence services, including migration resolution, data getters, setters, and file operations.
        /// </summary>
        /// <param name="services">The <see cref="IServiceCollection"/> used to register application services.</param>
        /// <returns>The same <see cref="IServiceCollection"/> instance to allow method chaining.</returns>
        public static IServiceCollection AddAppPersistenceService(this IServiceCollection services)
        {
            // Constructor dependencies such as IProjectsVault for ProjectElemGetter and
            // ICryptoService for ProjectSettingDataSetterCreator are not registered here. They
            // must be provided elsewhere in the same container, or resolving those services fails.
            // SettingsMigrationRegistry is registered as its own class, so consumers request it by
            // class rather than by interface.
            return services
                .AddSingleton<IFileReader, FileReader>()
                .AddSingleton<IFileWriter, FileWriter>()
                .AddSingleton<IDataGetter<ProjectElem>, ProjectElemGetter>()
                .AddSingleton<IDataGetter<ORiN3ObjectsDataElem>, ORiN3ObjectsDataElemGetter>()
                .AddSingleton<IDataGetter<ORiN3ObjectsTreeElem>, ORiN3ObjectsTreeElemGetter>()
                .AddSingleton<IDataGetter<MonitoringDataElem>, MonitoringDataElemGetter>()
                .AddSingleton<IProjectSettingDataSetterCreator, ProjectSettingDataSetterCreator>()
                .AddSingleton<IApplicationSetting, ApplicationSetting>()
                .AddSingleton<SettingsMigrationRegistry>()
                .AddSingleton<ISettingsDirectoryResolver, SettingsDirectoryResolver>();
        }
    }
}
