/*
 * Registers AppStateVault as the single IAppStateVault; the container supplies its messenger and
 * dock control state creator.
 */
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.Model.Data.App.AppState
{
    public static class AppStateServiceExtensions
    {
        /// <summary>
        /// Registers the app state vault.
        /// </summary>
        public static IServiceCollection AddAppStateService(this IServiceCollection services)
            => services.AddSingleton<IAppStateVault, AppStateVault>();
    }
}
