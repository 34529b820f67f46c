/*
 * Registers the app option persistence services as singletons, so one AppOptionDataHandler, with
 * its HashCalculator, serves every load and save. AppOptionSaver also needs IApplicationSetting,
 * IFileSystem, logging and IConfiguration from the same collection.
 */
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

public static class AppOptionPersistenceExtensions
{
    public static IServiceCollection AddAppOptionPersistenceService(this IServiceCollection services)
    {
        services.AddSingleton<IAppOptionDataGetterCreator, AppOptionDataGetterCreator>();
        services.AddSingleton<IAppOptionDataSetterCreator, AppOptionDataSetterCreator>();
        services.AddSingleton<IAppOptionDataHandler, AppOptionDataHandler>();
        services.AddSingleton<IAppOptionSaver, AppOptionSaver>();
        return services;
    }
}
