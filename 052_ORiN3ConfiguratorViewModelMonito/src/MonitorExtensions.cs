/*
 * Registers the variable monitor panel's view model with the dependency injection container and
 * returns the same collection, so the call can be chained with other registrations.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.Monitor.ViewModels;

namespace ORiN3.Configurator.ViewModel.Monitor
{
    /// <summary>
    /// モニタのViewModel拡張メソッドクラス
    /// </summary>
    public static class MonitorExtensions
    {
        /// <summary>
        /// IServiceCollection型の拡張メソッド
        /// </summary>
        /// <param name="services">IServiceCollection型</param>
        /// <returns>IServiceCollection型</returns>
        public static IServiceCollection AddMonitor(this IServiceCollection services)
        {
            // Transient lifetime gives each resolution a new view model instance, so separate
            // panels do not share state.
            return services
                .AddTransient<VariableMonitorPanelViewModel>();
        }
    }
}
