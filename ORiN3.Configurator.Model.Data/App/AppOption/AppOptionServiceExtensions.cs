using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.Model.Data.App.AppOption
{
    public static class AppOptionServiceExtensions
    {
        /// <summary>
        /// Registers a new, empty option vault.
        /// </summary>
        public static IServiceCollection AddAppOptionService(this IServiceCollection services)
            => services.AddSingleton<IAppOptionVault, AppOptionVault>();

        /// <summary>
        /// Registers the given option vault (one already loaded at start).
        /// </summary>
        public static IServiceCollection AddAppOptionService(this IServiceCollection services, IAppOptionVault appOptionVault)
            => services.AddSingleton(appOptionVault);
    }
}
