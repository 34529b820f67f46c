/*
 * Registers the log receiver manager and the message handler factory as singletons, so every
 * consumer resolved from the same container shares one manager and one factory.
 */
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// Registers the services of the configurator log model
    /// </summary>
    public static class ConfiguratorLogModelExtensions
    {
        public static IServiceCollection AddConfiguratorLogModelServices(this IServiceCollection services)
        {
            services.AddSingleton<Design.ORiN3.Configurator.Model.ConfiguratorLog.ILogReceiverManager, LogReceiverManager>();
            services.AddSingleton<Design.ORiN3.Configurator.Model.ConfiguratorLog.ILogReceiverAffectedMessageHandlerFactory, LogReceiverAffectedMessageHandlerFactory>();
	        // Returns the same collection so registrations can be chained.
	        return services;
        }
    }
}
