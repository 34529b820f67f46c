/*
 * Registers the log panel view models and their parts with the dependency injection container,
 * each as transient, so every resolution creates a new instance.
 */
using Galvolix.LogReceiver;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.ColumnViewModels;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog
{
    /// <summary>
    /// ログ関連のサービスに対するDI拡張。
    /// </summary>
    public static class ConfiguratorLogExtensions
    {
        /// <summary>
        /// ログ関連の注入サービスを追加する。
        /// </summary>
        /// <param name="services">サービスコレクション。</param>
        /// <returns>サービスコレクション。</returns>
        public static IServiceCollection AddConfiguratorLogServices(this IServiceCollection services)
        {
            // Transient, so each request for IGalvolixLogReceiver yields a separate receiver
            // instead of a shared one.
            services = services.AddTransient<IGalvolixLogReceiver, GalvolixLogReceiver>();

            // Column view models are registered by interface, matching the constructor parameters
            // of both log panel view models.
            services = services.AddTransient<IDatetimeColumnViewModel, DatetimeColumnViewModel>();
            services = services.AddTransient<ILogTypeColumnViewModel, LogTypeColumnViewModel>();
            services = services.AddTransient<IMessageColumnViewModel, MessageColumnViewModel>();

            // The panels are registered by concrete type, so callers resolve
            // EngineLogPanelViewModel or ProviderLogPanelViewModel directly.
            services = services.AddTransient<EngineLogPanelViewModel>();
            services = services.AddTransient<ProviderLogPanelViewModel>();

            return services;
        }
    }
}
