/*
 * Registers the home panel view model for dependency injection as transient, so each resolution
 * creates a new instance.
 */
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.Home.ViewModels;

namespace ORiN3.Configurator.ViewModel.Home
{
    public static class HomeExtensions
    {
        public static IServiceCollection AddHome(this IServiceCollection services)
        {
            services.AddTransient<HomePanelViewModel>();
            return services;
        }
    }
}
