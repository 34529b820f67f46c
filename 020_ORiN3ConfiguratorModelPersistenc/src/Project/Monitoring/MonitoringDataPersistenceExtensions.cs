/*
 * Registers the monitoring-data getter and setter creators as singletons in a dependency-injection
 * container. The setter creator hands out a new MonitoringDataElemSetter on every call.
 */
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.Model.Persistence.Project.Monitoring
{
    public static class MonitoringDataPersistenceExtensions
    {
        public static IServiceCollection AddMonitoringDataPersistenceService(this IServiceCollection services)
        {
            // Returns the same collection, so further registrations can be chained after this one.
            return services.AddSingleton<IMonitoringDataGetterCreator, MonitoringDataGetterCreator>().AddSingleton<IMonitoringDataSetterCreator, MonitoringDataSetterCreator>();
        }
    }
    internal class MonitoringDataSetterCreator : IMonitoringDataSetterCreator
    {
        public IMonitoringDataElemSetter CreateMonitoringDataElemSetter()
        {
            return new MonitoringDataElemSetter();
        }
    }
}
