/*
 * Registers the monitoring data creator as a singleton. Every consumer therefore shares one
 * creator, together with the messenger and word database service it was built with.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring;

public static class MonitoringExtensions
{
    public static IServiceCollection AddMonitoringServices(this IServiceCollection services)
    {
        return services
            .AddSingleton<IMonitoringDataCreator, MonitoringDataCreator>()
            ;
    }
}
