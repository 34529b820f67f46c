/*
 * Registers singleton IMetricsFactory and IActivityMonitorFactory services, each built on first
 * resolution from the given identifier name and version. Both factories take the resource
 * attributes of a registered MeterProvider as their common tags, or no tags when none is
 * registered. TryAddSingleton leaves any earlier registration of either interface in place.
 */
using Galvolix.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using OpenTelemetry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvolix.OpenTelemetry
{
    public static class GalvolixOpenTelemetryExtensions
    {
        public static IServiceCollection AddGalvolixOpenTelemetry(this IServiceCollection services, string identifierName, string identifierVersion)
        {
            //Start add Metric dependency injection
            services.TryAddSingleton<IMetricsFactory>(serviceProvider =>
            {
                var meterProvider = serviceProvider.GetService<global::OpenTelemetry.Metrics.MeterProvider>();                

                // Attributes are cast to nullable-object pairs to fit the tags parameter; the cast
                // is lazy and is materialized by the factory constructor.
                var resourceAttributes = meterProvider?.GetResource().Attributes.Cast<KeyValuePair<string, object?>>() ?? Array.Empty<KeyValuePair<string, object?>>();

                return new MetricsFactory(identifierName, identifierVersion, resourceAttributes);
            });
            //End add Metric dependency injection

            //Start add Activity dependency injection
            services.TryAddSingleton<IActivityMonitorFactory>(serviceProvider =>
            {
                var meterProvider = serviceProvider.GetService<global::OpenTelemetry.Metrics.MeterProvider>();

                var resourceAttributes = meterProvider?.GetResource().Attributes.Cast<KeyValuePair<string, object?>>() ?? Array.Empty<KeyValuePair<string, object?>>();

                // This factory swallows creation failures, so a bad name or version here yields a
                // factory that hands out null monitors.
                return new ActivityMonitorFactory(identifierName, identifierVersion, resourceAttributes);
            });
            //End add Activity dependency injection

            return services;
        }
    }
}
