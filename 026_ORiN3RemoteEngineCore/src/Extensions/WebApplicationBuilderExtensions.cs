/*
 * Wires OpenTelemetry tracing, metrics and logging into a web application builder. All three share
 * one resource that identifies the service by name, version, process id and fixed ORiN3 group
 * attributes. Each configured endpoint is checked for its Trace, Metrics and Log flags, and an
 * OTLP exporter is added to every signal whose flag is set. ConfigureOtlpExporterOptions turns one
 * endpoint into exporter settings: address, protocol and proxy handling. Logging also gets a
 * minimum level filter applied before any exporter sees a record.
 */
using Design.ORiN3.Provider.Core.V1.Telemetry;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngine.Core.Configs;
using ORiN3.RemoteEngine.Exceptions;
using OpenTelemetry;
using OpenTelemetry.Exporter;
using OpenTelemetry.Logs;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;

namespace ORiN3.RemoteEngine.Core.Extensions;

internal static class WebApplicationBuilderExtensions
{
    public static WebApplicationBuilder AddORiN3Instrumentation(
        this WebApplicationBuilder builder,
        string name,
        string version,
        LogLevel logLevel,
        IEnumerable<OpenTelemetryEndpoint> otelEndpoints)
    {
        const string Namespace = @"RemoteEngine";
        const string ServiceGroup = @"ORiN3";

        var serviceAttributes = new Dictionary<string, object>();
        SafeAddToDic(serviceAttributes, @"service.group", @"ORiN3");
        SafeAddToDic(serviceAttributes, @"service.kind", @"ORiN3.RemoteEngine");

        // Built once and passed to tracing, metrics and logging so every signal carries the same
        // resource attributes.
        ResourceBuilder resourceBuilder = Galvolix.OpenTelemetry.GalvolixResourceBuilder.GetResourceBuilder(
            name,
            Environment.ProcessId,
            Namespace,
            serviceAttributes,
            ServiceGroup,
            version);

        // OpenTelemetry を追加する
        var otBuilder = builder
            .Services
            .AddOpenTelemetry()
            .WithTracing(otTracingBuilder =>
            {
                otTracingBuilder
                    .SetResourceBuilder(resourceBuilder)
                    .AddSource(name)
                    .AddAspNetCoreInstrumentation()
                    .AddHttpClientInstrumentation();

                // One exporter is added per endpoint with Trace set; when none has it set, no
                // trace exporter is added.
                foreach (OpenTelemetryEndpoint itOtelEndpoint in otelEndpoints.Where(it => it.Trace))
                {
                    otTracingBuilder.AddOtlpExporter(a =>
                    {
                        a.ConfigureOtlpExporterOptions(itOtelEndpoint);
                    });
                }
            })
            .WithMetrics(otMetricsBuilder =>
            {
                otMetricsBuilder
                    .SetResourceBuilder(resourceBuilder)
                    .AddMeter(name!, version!)
                    .AddAspNetCoreInstrumentation()
                    .AddHttpClientInstrumentation();

                foreach (OpenTelemetryEndpoint itOtelEndpoint in otelEndpoints.Where(it => it.Metrics))
                {
                    otMetricsBuilder.AddOtlpExporter(a =>
                    {
                        a.ConfigureOtlpExporterOptions(itOtelEndpoint);
                    });
                }
            });

        var logBuilder = builder.Logging;
        // The predicate sees only the level, so it filters records for every logging provider, not
        // only OpenTelemetry.
        logBuilder.AddFilter(level => level >= logLevel);
        // AddOpenTelemetry and AddTraceSource are called once for each endpoint with Log set.
        foreach (var itOtelEndpoint in otelEndpoints.Where(it => it.Log))
        {
            logBuilder = logBuilder.AddOpenTelemetry(options =>
            {
                options.SetResourceBuilder(resourceBuilder);
                options.AddOtlpExporter(a =>
                {
                    a.ConfigureOtlpExporterOptions(itOtelEndpoint);
                });
                // Keeps scopes, parsed state values and the formatted message on exported log
                // records.
                options.IncludeScopes = true;
                options.ParseStateValues = true;
                options.IncludeFormattedMessage = true;
            });
            logBuilder = logBuilder.AddTraceSource(name);
        }

        return builder;
    }

    private static void ConfigureOtlpExporterOptions(
        this OtlpExporterOptions options,
        OpenTelemetryEndpoint telemetryEndpoint)
    {
        // new Uri throws UriFormatException when the configured string is not an absolute URI.
        options.Endpoint = new Uri(telemetryEndpoint.Uri);
        // Unknown protocol values throw RemoteEngineException with ConfigNoSupportedValue instead
        // of falling back to a default.
        options.Protocol = telemetryEndpoint.ProtocolType switch
        {
            TelemetryProtocolType.Grpc => OtlpExportProtocol.Grpc,
            TelemetryProtocolType.HttpProtobuf => OtlpExportProtocol.HttpProtobuf,
            _ => throw new RemoteEngineException(
                RemoteEngineCoreResultCode.ConfigNoSupportedValue,
                @"ITelemetryEndpoint.ProtocolType",
                telemetryEndpoint.ProtocolType),
        };

        // プロキシ設定
        if (telemetryEndpoint.Proxy.Setting == ProxySetting.Use)
        {
            // Each call builds a new handler and client that send exporter traffic through the
            // configured proxy Uri.
            options.HttpClientFactory = () =>
            {
                var handler = new HttpClientHandler()
                {
                    Proxy = new System.Net.WebProxy(telemetryEndpoint.Proxy.Uri),
                    UseProxy = true,
                };

                return new HttpClient(handler);
            };
        }
        else if (telemetryEndpoint.Proxy.Setting == ProxySetting.NotUse)
        {
            // Disables proxying outright; any other Setting value leaves the exporter's
            // HttpClientFactory unchanged.
            options.HttpClientFactory = () =>
            {
                var handler = new HttpClientHandler()
                {
                    UseProxy = false,
                };

                return new HttpClient(handler);
            };
        }
    }

    /// <summary>
    /// Returns silently when the key already exists or the value is null, so the first value for a
    /// key wins and Add never throws.
    /// </summary>
    private static void SafeAddToDic(Dictionary<string, object> dic, string key, object? value)
    {
        if (dic.ContainsKey(key) || value is null)
        {
            return;
        }

        dic.Add(key, value);
    }
}
