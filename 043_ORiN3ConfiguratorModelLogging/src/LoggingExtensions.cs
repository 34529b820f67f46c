/*
 * Registers LoggingServiceFactory as the one shared ILoggingServiceFactory in a service collection
 * and returns the collection so further registrations can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Logging;

namespace ORiN3.Configurator.Model.Logging
{
    public static class LoggingExtensions
    {
        public static IServiceCollection AddLoggingServices(this IServiceCollection services)
        {
            return services.AddSingleton<Design.ORiN3.Configurator.Model.Logging.ILoggingServiceFactory, LoggingServiceFactory>();
        }
    }
}
