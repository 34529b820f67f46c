/*
 * Entry point of the daemon. It permits one instance per machine through a global named mutex,
 * then builds an ASP.NET Core host that serves a gRPC service. Startup runs in a fixed order:
 * register services, build the host, set up file logging, run migration with a 60-second limit,
 * and create missing config files. The service is initialized and started only after the host
 * reports it has started. On shutdown, the service is stopped, then the core, before the host
 * finishes.
 */
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using GalvolixLogging = Galvolix.Logging.GalvolixLogger;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.DotNetInformation;
using ORiN3.RemoteEngined.Factories;
using ORiN3.RemoteEngined.Interceptors;
using ORiN3.RemoteEngined.Loggers;
using ORiN3.RemoteEngined.Managers;
using ORiN3.RemoteEngined.Migration;
using ORiN3.RemoteEngined.Options;
using Galvolix.CommonUtilities.Packaging;
using ORiN3.RemoteEngined.Services;
using System.IO.Abstractions;
using Design.ORiN3.RemoteEngineEx.V1;
using Galvolix.Logging.Loggers;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging.Console;

namespace ORiN3.RemoteEngined;

internal class Program
{
    private static async Task<int> Main(string[] args)
    {
        // False only when the mutex cannot be created or is held elsewhere; exceptions from
        // startup itself propagate out of Main.
        var runResult = await RunAsync(StartRemoteEngineAsync).ConfigureAwait(true);
        if (!runResult)
        {
            Console.WriteLine("ORiN3.RemoteEngine is already running. Multiple ORiN3.RemoteEngines cannot be started.");
        }

        // Exit code 0 after a normal run, 1 when another instance holds the mutex.
        return runResult ? 0 : 1;
    }

    internal static async Task StartRemoteEngineAsync()
    {
        // RemoteEngine(HTTPサーバ)開始
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions()
        {
            ContentRootPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
        });
        // The settings file is required, so if it is missing, startup throws. The configuration
        // reloads when the file changes.
        builder.Configuration.SetBasePath(AppDomain.CurrentDomain.BaseDirectory).AddJsonFile("remoteenginedsettings.json", optional: false, reloadOnChange: true);

        // Add services to the container.
        _ = builder.Services.AddSingleton<IDotNetEnvironmentHelper, DotNetEnvironmentHelper>()
            .AddSingleton<IAuditLogger>(s =>
            {
                // AuditLogger uses the AppLogging singleton registered just below. Factories run
                // lazily on first resolution, so registration order does not matter.
                var localFileSupplier = s.GetRequiredService<ILocalFileSupplier>();
                var directory = localFileSupplier.GetVersionDirectory();
                var setting = s.GetRequiredService<AppLogging>();
                return new AuditLogger(directory.FullName, setting.AuditLog);
            })
            .AddSingleton(s =>
            {
                var localFileSupplier = s.GetRequiredService<ILocalFileSupplier>();
                var file = localFileSupplier.GetLoggingFile();
                // This factory runs once, so the logging settings are those in the file when
                // AppLogging is first resolved.
                return AppLogging.SafeRead(file);
            })
            .AddSingleton<IDefaultCopyHelperForMigrationFactory, DefaultCopyHelperForMigrationFactory>()
            .AddSingleton<IDirectoryMigrationHelpersProvider, DirectoryMigrationHelpersProvider>()
            .AddSingleton<IMigrationManager, MigrationManager>()
            .AddSingleton<IDirectoryContentsBackoupHelper, DirectoryContentsBackupHelper>()
            .AddSingleton<IFrameworkVersionParser, FrameworkVersionParser>()
            .AddSingleton<IFrameworkVersionCompatibilityChecker, FrameworkVersionCompatibilityChecker>()
            .AddSingleton<IPackageValidatorFactory, PackageValidatorFactory>()
            .AddSingleton<IInstallScriptRunner, InstallScriptRunner>()
            .AddSingleton<RunningFileManager>()
            .AddSingleton<C2ConfigFileManager>()
            .AddSingleton<PlDataFileManager>()
            .AddSingleton<AyConfigFileManager>()
            .AddSingleton<ReConfigFileManager>()
            .AddSingleton<RemoteEnginedServiceImpl>()
            .AddSingleton<IRemoteEngineCoreManager, RemoteEngineCoreManager>()
            .AddSingleton<IProviderInstallerFactory, ProviderInstallerFactory>()
            .AddSingleton<IProviderManagerFactory, ProviderManagerFactory>()
            .AddSingleton<IInternalActionFactory, InternalActionFactory>()
            .AddSingleton<IPfxInfoManagerGetter>(p => (RemoteEngineConfigs)p.GetRequiredService<IRemoteEngineConfigsEditable>())
            .AddSingleton<IRemoteEngineConfigDataGetter>(p => (RemoteEngineConfigs)p.GetRequiredService<IRemoteEngineConfigsEditable>())
            .AddSingleton<IRemoteEngineConfigsEditable, RemoteEngineConfigs>()
            .AddSingleton<IProviderProcessManager, ProviderProcessManager>()
            .AddSingleton<IEncKeyCollector, EncKeyCollector>()
            .AddSingleton<IEncKeyManager, EncKeyManager>()
            .AddSingleton<IFileSystem, FileSystem>()
            .AddSingleton<ILocalFileSupplier, LocalFileSupplier>()
            .Configure<RemoteEnginedSettings>(builder.Configuration)
            ;

        builder.Services.AddGrpc(options =>
        {
            // Every gRPC call passes through LoggingInterceptor.
            options.Interceptors.Add<LoggingInterceptor>();
        });
        // Console output uses the simple formatter, one line per entry.
        _ = builder.Services.AddLogging().Configure<ConsoleLoggerOptions>(options => options.FormatterName = "simple");
        _ = builder.Services.Configure<SimpleConsoleFormatterOptions>(options => options.SingleLine = true);

        // Lets the host run under the Windows Service Control Manager; started any other way, it
        // runs as a console app.
        _ = builder.Host.UseWindowsService();

        var app = builder.Build();
        // Disposes the app and its singletons when this method returns, after RunAsync ends.
        await using var appDisposable = app.ConfigureAwait(false);

        //ロガー設定
        GalvolixLogging.SetLogger(app.Logger);
        GalvolixLogging.SetFileLogger(options =>
        {
            var localFileSupplier = app.Services.GetRequiredService<ILocalFileSupplier>();
            var settings = app.Services.GetRequiredService<AppLogging>().Log;

            options.Enabled = settings.SafeGetEnabled();
            options.LogLevel = settings.SafeGetLogLevel();
            options.LogByteSizePerFile = settings.SafeGetLogByteSizeFile();
            options.LogFileCountLimit = settings.SafeGetLogFileCountLimit();
            // Falls back to the version directory while the settings keep the default output
            // directory.
            options.OutputDir =
                settings.IsDefaultOutputDir() ? localFileSupplier.GetVersionDirectory().FullName : settings.SafeGetOutputDir();
        });

        var migrationManager = app.Services.GetRequiredService<IMigrationManager>();
        var currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
        if (currentVersion == null)
        {
            GalvolixLogging.LogWarning("Failed to get current version.");
        }
        else
        {
            // 60000 ms limit. A timeout is logged and startup goes on, while any other migration
            // error propagates and ends startup.
            using var cts = new CancellationTokenSource(60000);
            try
            {
                await migrationManager.MigrateAsync(new MigrationVersion(currentVersion.Major, currentVersion.Minor), cts.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                GalvolixLogging.LogError("The migration was not finished in 60 seconds.");
            }
        }

        var reConfigFileManager = app.Services.GetRequiredService<ReConfigFileManager>();
        // Runs after migration, so default files are written only where migration left none; the
        // default token means no cancellation.
        await reConfigFileManager.CreateIfNotExistsAsync(default).ConfigureAwait(false);
        var ayConfigFileManager = app.Services.GetRequiredService<AyConfigFileManager>();
        await ayConfigFileManager.CreateIfNotExistsAsync(default).ConfigureAwait(false);

        app.MapGrpcService<RemoteEnginedServiceImpl>();
        // Plain GET on the root only answers non-gRPC clients with a text hint.
        app.MapGet("/", () => "Communication with gRPC endpoints must be made through a gRPC client. To learn how to create a client, visit: https://go.microsoft.com/fwlink/?linkid=2086909");

        // An async lambda on a synchronous callback returns at its first await. InitAsync
        // completes before StartAsync begins, but the host waits for neither.
        app.Lifetime.ApplicationStarted.Register(async () =>
        {
            var remoteEnginedService = app.Services.GetRequiredService<RemoteEnginedServiceImpl>();
            await remoteEnginedService.InitAsync(default).ConfigureAwait(true);
            await remoteEnginedService.StartAsync().ConfigureAwait(true);
        });
        // The handler is synchronous, so the host waits for StopAsync and for the core stop
        // below, which is forced to complete by blocking on Wait.
        app.Lifetime.ApplicationStopping.Register(() =>
        {
            var remoteEnginedService = app.Services.GetRequiredService<RemoteEnginedServiceImpl>();
            // Stops the service first, then the core.
            remoteEnginedService.StopAsync().GetAwaiter().GetResult();
            var internalActionFactory = app.Services.GetRequiredService<IInternalActionFactory>();
            var stopAction = internalActionFactory.CreateStopRemoteEngineCoreAction();
            try
            {
                // ToArrayAsync drains the action's async stream so every step runs; errors are
                // swallowed so shutdown continues.
                stopAction.ExecuteAsync(false, default).ToArrayAsync(default).AsTask().Wait();
            }
            catch
            {
            }
        });

        // Runs until the host shuts down, for example on a service stop or Ctrl+C.
        await app.RunAsync(CancellationToken.None).ConfigureAwait(false);
    }

    /// <summary>
    /// RemoteEngined.Mutexを使用して、RemoteEngineが既に起動されているかを確認します。
    /// </summary>
    /// <param name="action">If call a running process, process the action.</param>
    /// <returns>If a process already running, returns false. Else true.</returns>
    internal static async Task<bool> RunAsync(Func<Task> action)
    {
        Mutex mutex;
        try
        {
            // The Global\ prefix makes the name visible to every session on the machine, so an
            // instance in another session is detected too.
            var remoteEnginedMutexName = "Global\\F7404D7DA8374ADFA4C4643CCB1365A8";
            // Not owned at creation; ownership is taken below with WaitOne. A creation failure,
            // such as denied access, is reported as already running.
            mutex = new Mutex(false, remoteEnginedMutexName);
        }
        catch
        {
            return false;
        }

        using (mutex)
        {
            // A zero timeout tests the mutex without waiting; false means another process owns it.
            if (!mutex.WaitOne(0))
            {
                return false;
            }

            // Ownership is held for the whole server run, until the action completes.
            await action.Invoke().ConfigureAwait(true);

            return true;
        }
    }
}
