/*
 * Wires the file logger into Microsoft.Extensions.Logging and adds ILogger helpers that record a
 * method call with its parameters. Provider options start at their defaults, are then read from
 * the "Logging:GalvolixLogFile" configuration section, and the configure delegate runs last, so
 * code settings override configuration.
 */
using Galvolix.Logging.Loggers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Galvolix.Logging;

public static class GalvolixLoggingExtensions
{
    public static ILoggingBuilder AddGalvolixFileLogger(this ILoggingBuilder builder)
    {
        builder.AddGalvolixFileLogger(configure: null);
        return builder;
    }

    public static ILoggingBuilder AddGalvolixFileLogger(this ILoggingBuilder builder, Action<FileLoggerOptions>? configure)
    {
        builder.AddConfiguration();

        // TryAddEnumerable skips the registration when FileLoggerProvider is already registered as
        // an ILoggerProvider, so calling this twice does not add a second provider.
        builder.Services.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider, FileLoggerProvider>(serviceProvider =>
        {
             var configuration = serviceProvider.GetService<IConfiguration>()?.GetSection("Logging:GalvolixLogFile");
             var options = new FileLoggerOptions();
             options.SetupOption(configuration);
             configure?.Invoke(options);
             return new FileLoggerProvider(options);
           
        }));
        LoggerProviderOptions.RegisterProviderOptions<FileLoggerOptions, FileLoggerProvider>(builder.Services);
        return builder;
    }

    private static void SetupOption(this FileLoggerOptions options, IConfigurationSection? configuration) 
    {
        // An absent or empty "Logging:GalvolixLogFile" section leaves every option at its default.
        if (configuration?.GetChildren()?.Any() != true)
        {
            return;
        }

        // Keys that are missing leave their option unchanged; "OutputDir" with no value falls back
        // to ".".
        configuration.SafeSetValue<LogLevel>("LogLevel", value => options.LogLevel = value);
        configuration.SafeSetValue<string>("OutputDir", value => options.OutputDir = value ?? ".");
        configuration.SafeSetValue<bool>("Enabled", value => options.Enabled = value);
        configuration.SafeSetValue<int>("LogByteSizePerFile", value => options.LogByteSizePerFile = value);
        configuration.SafeSetValue<int>("LogFileCountLimit", value => options.LogFileCountLimit = value);
    }

    private static void SafeSetValue<T>(this IConfigurationSection configuration, string key, Action<T> set)
    {
        try
        {
            // A key that is absent is skipped rather than set to default(T).
            if (!configuration.GetSection(key).Exists())
            {
                return;
            }
            // A value that cannot convert, such as "abc" for an int, throws here; the empty catch
            // keeps the previous option value.
            var value = configuration.GetValue<T>(key);
            set(value);
        }
        catch 
        {
        }
    }

    public static IDisposable LogCalledMethod(this ILogger logger, [CallerMemberName] string methodName = "", params KeyValuePair<string, object>[] parameters)
    {
        // Frame 1 is the caller, so the class name is the caller's full type name, while the
        // compiler supplies the method name.
        var className = new StackFrame(1, false).GetMethod().DeclaringType.FullName;
        return new CalledMethodRecorder(logger, className, methodName, parameters);
    }

    public static void LogParameters(this ILogger logger, IEnumerable<KeyValuePair<string, object>> keyValuePairs)
    {
        if (keyValuePairs.Any())
        {
            // ("id", 5) and ("name", "a") give "[id=5, name=a]".
            logger.LogTrace("[{0}]", string.Join(", ", keyValuePairs.Select(x=> $"{x.Key}={x.Value}")));
        }
    }
}
