/*
 * Wires OpenTelemetry tracing, metrics and logging into a service collection, driven by the
 * "OpenTelemetry" configuration section. Endpoints are read from that section once and shared with
 * each signal's setup. A signal is registered only if at least one endpoint enables it, and each
 * enabling endpoint gets its own OTLP gRPC exporter. All signals share a single resource builder,
 * which is derived from the entry assembly's file name. The logging setup also applies a minimum
 * level from the same section and then runs the caller's extra logging configuration.
 */
using System.IO;
using System.Reflection;
using Design.ORiN3.Provider.Core.V1.Telemetry;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OpenTelemetry.Exporter;
using OpenTelemetry.Logs;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;

namespace ORiN3.Configurator
{
    internal static class TelemetryServicesExtensions
    {
        public static IServiceCollection AddTelemetryInstrumentation(this IServiceCollection services, string processName, string version, IConfigurationRoot configurationRoot, Action<ILoggingBuilder> additionalLogging)
        {
            var openTelemetrySection = configurationRoot.GetSection("OpenTelemetry");
            // ToArray evaluates the lazy endpoint query a single time. Without it, every later Any
            // or Where would re-read the configuration and rebuild the endpoints.
            ITelemetryEndpoint[] telemetryEndpoints = GetTelemetryEndpoints(openTelemetrySection).ToArray();
            var resourceBuilder = GetResourceBuilder(processName, version);

            return services
                .AddTracingAndMetricsInstrumentation(processName, telemetryEndpoints, resourceBuilder)
                .AddLogging(builder =>
                {
                    builder.AddLoggingInstrumentation(openTelemetrySection, telemetryEndpoints, resourceBuilder);
                    // The caller's logging setup runs after the OpenTelemetry provider and filter
                    // are added, inside the same AddLogging callback.
                    additionalLogging(builder);
                });
        }

        private static IServiceCollection AddTracingAndMetricsInstrumentation(this IServiceCollection services, string processName, IEnumerable<ITelemetryEndpoint> endpoints, ResourceBuilder resouceBuilder)
        {
            var hasTracingEndpoint = endpoints.Any(endpoint => endpoint.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Trace));
            var hasMetricsEndpoint = endpoints.Any(endpoint => endpoint.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Metric));

            // With no trace or metric endpoint, AddOpenTelemetry is never called, so no tracer or
            // meter provider is registered.
            if (!hasTracingEndpoint && !hasMetricsEndpoint)
            {
                return services;
            }

            var builder = services.AddOpenTelemetry();

            if (hasTracingEndpoint)
            {
                builder.WithTracing(tracerProviderBuilder =>
                {
                    tracerProviderBuilder
                        .AddSource(processName)
                        .SetResourceBuilder(resouceBuilder)
                        .AddAspNetCoreInstrumentation()
                        .AddHttpClientInstrumentation();

                    // One exporter is added per trace-enabled endpoint. Each lambda captures its
                    // own endpoint, because a foreach variable is fresh on every iteration.
                    foreach (var endpoint in endpoints.Where(endpoint => endpoint.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Trace)))
                    {
                        tracerProviderBuilder = tracerProviderBuilder.AddOtlpExporter(e =>
                        {
                            // Constructing the Uri here relies on GetTelemetryEndpoints having
                            // kept only endpoints whose Uri parses as absolute.
                            e.Endpoint = new Uri(endpoint.Uri);
                            e.Protocol = OtlpExportProtocol.Grpc;
                        });
                    }
                });
            }

            if (hasMetricsEndpoint)
            {
                builder.WithMetrics(meterProviderBuilder =>
                {
                    meterProviderBuilder
                        .AddMeter(processName)
                        .SetResourceBuilder(resouceBuilder)
                        .AddAspNetCoreInstrumentation()
                        .AddHttpClientInstrumentation();

                    // Same per-endpoint exporter pattern as tracing, but selected by the Metric
                    // flag.
                    foreach (var endpoint in endpoints.Where(endpoint => endpoint.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Metric)))
                    {
                        meterProviderBuilder = meterProviderBuilder.AddOtlpExporter(e =>
                        {
                            e.Endpoint = new Uri(endpoint.Uri);
                            e.Protocol = OtlpExportProtocol.Grpc;
                        });
                    }
                });
            }

            return services;
        }

        private static ILoggingBuilder AddLoggingInstrumentation(this ILoggingBuilder builder, IConfiguration configuration, IEnumerable<ITelemetryEndpoint> telemetryEndpoints, ResourceBuilder resouceBuilder)
        {
            var hasLoggingEndpoint = telemetryEndpoints.Any(endpoint => endpoint.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Log));

            if (!hasLoggingEndpoint)
            {
                return builder;
            }

            // When the key is missing, GetValue returns default(LogLevel), which is Trace, so
            // every level passes. When the value cannot be converted, the level falls back to
            // Information.
            var userSpecifiedLogLevel = configuration.GetOpenTelemetryLogLevel();

            // The filter applies only to the OpenTelemetry logger provider. Other logging
            // providers keep their own levels. For example, with Warning configured, Information
            // records are dropped for OpenTelemetry only.
            builder = builder.AddFilter<OpenTelemetryLoggerProvider>(level => level >= userSpecifiedLogLevel);

            builder = builder.AddOpenTelemetry(options =>
            {
                options.SetResourceBuilder(resouceBuilder);

                foreach (var endpoint in telemetryEndpoints.Where(endpoint => endpoint.TelemetryTypeFlag.HasFlag(TelemetryTypeFlag.Log)))
                {
                    options.AddOtlpExporter(e =>
                    {
                        e.Endpoint = new Uri(endpoint.Uri);
                        e.Protocol = OtlpExportProtocol.Grpc;
                    });
                }

                // These options attach scope data, the parsed state values and the formatted
                // message text to exported log records.
                options.IncludeScopes = true;
                options.ParseStateValues = true;
                options.IncludeFormattedMessage = true;
            });

            return builder;
        }

        /// <summary>
        /// Splits the entry assembly's file name at its last dot. For example, "A.B.C" gives
        /// namespace "A.B" and service "C", while a name with no dot is used whole, with a null
        /// namespace. Any exception while reading the name falls back to the overload that takes
        /// only the process name, the process id and the attributes.
        /// </summary>
        private static ResourceBuilder GetResourceBuilder(string processName, string version, IDictionary<string, string?>? attributes = null)
        {
            // A null attributes argument becomes an empty dictionary. The call in
            // AddTelemetryInstrumentation never passes attributes.
            var attributesDic = attributes?.ToDictionary(x => x.Key, x => (object?)x.Value) ?? new Dictionary<string, object?>();
            try
            {
                var fileName = Path.GetFileNameWithoutExtension(new FileInfo(Assembly.GetEntryAssembly()!.Location).Name);
                if (fileName.Contains('.'))
                {
                    var namespaceName = fileName[..fileName.LastIndexOf('.')];
                    var serviceName = fileName[(fileName.LastIndexOf('.') + 1)..];
                    return Galvolix.OpenTelemetry.GalvolixResourceBuilder.GetResourceBuilder(processName, System.Environment.ProcessId, serviceName, attributesDic!, namespaceName, version);
                }
                else
                {
                    return Galvolix.OpenTelemetry.GalvolixResourceBuilder.GetResourceBuilder(processName, System.Environment.ProcessId, fileName, attributesDic!, (string?)null, version);
                }
            }
            catch
            {
                return Galvolix.OpenTelemetry.GalvolixResourceBuilder.GetResourceBuilder(processName, System.Environment.ProcessId, attributesDic!);
            }
        }

        /// <summary>
        /// The key is read relative to the section passed in, which is the "OpenTelemetry" section
        /// here.
        /// </summary>
        private static LogLevel GetOpenTelemetryLogLevel(this IConfiguration configuration)
        {
            try
            {
                return configuration.GetValue<LogLevel>("LogLevel");
            }
            catch
            {
                return LogLevel.Information;
            }
        }

        /// <summary>
        /// Each child of "Endpoints" becomes one endpoint. The query is lazy and runs each time it
        /// is enumerated.
        /// </summary>
        private static IEnumerable<ITelemetryEndpoint> GetTelemetryEndpoints(this IConfiguration configuration)
        {
            return configuration
                .GetSection("Endpoints")
                .GetChildren()
                .Select(endpoint =>
                {
                    // Flags start empty and gain Log, Metric and Trace for each key that is not
                    // disabled. An endpoint that sets only a Uri therefore enables all three.
                    TelemetryTypeFlag telemetryTypeFlag = 0;
                    if (IsEnabled("Log"))
                    {
                        telemetryTypeFlag |= TelemetryTypeFlag.Log;
                    }

                    if (IsEnabled("Metric"))
                    {
                        telemetryTypeFlag |= TelemetryTypeFlag.Metric;
                    }

                    if (IsEnabled("Trace"))
                    {
                        telemetryTypeFlag |= TelemetryTypeFlag.Trace;
                    }

                    return new TelemetryEndpoint()
                    {
                        Uri = endpoint.GetValue<string>("Uri") ?? string.Empty,
                        TelemetryTypeFlag = telemetryTypeFlag,
                    };

                    // A missing key gives null, which does not equal "Disabled", so the signal
                    // stays enabled. Only "Disabled", compared without regard to case, turns a
                    // signal off.
                    bool IsEnabled(string key) => !string.Equals(endpoint.GetValue<string>(key), "Disabled", StringComparison.OrdinalIgnoreCase);
                })
                .Where(endpoint => Uri.TryCreate(endpoint.Uri, UriKind.Absolute, out _));
        }

        /// <summary>
        /// Only Uri and TelemetryTypeFlag are assigned when endpoints are built. The proxy,
        /// protocol and reserved properties keep their defaults.
        /// </summary>
        private class TelemetryEndpoint : ITelemetryEndpoint
        {
            public TelemetryTypeFlag TelemetryTypeFlag { get; set; }

            public ProxySetting ProxySetting { get; set; }

            public TelemetryProtocolType ProtocolType { get; set; }

            public string Uri { get; set; } = string.Empty;

            public string ProxyUri { get; set; } = string.Empty;

            public byte[] Reserved { get; set; } = Array.Empty<byte>();
        }
    }
}
