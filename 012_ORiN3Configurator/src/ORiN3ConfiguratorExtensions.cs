/*
 * Registers configuration, dialog services and telemetry in the dependency injection container
 * during startup. AddAppConfiguration first makes sure the user settings file and the package feed
 * file exist, copying bundled templates from the application folder when they are missing. It then
 * layers JSON and package feed sources, adds an optional environment-specific pair on top, and
 * registers the built root as IConfiguration. The telemetry setup takes that root together with a
 * directory provider that places the log files.
 */
using System.IO;
using Galvolix.Logging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Packages;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.IO.Abstractions;

namespace ORiN3.Configurator;

internal static class ORiN3ConfiguratorExtensions
{
    /// <summary>
    /// ORiN3 Configurator で使用するApplication Settingsを追加する
    /// </summary>
    /// <param name="services"><see cref="IServiceCollection"/>インスタンス</param>
    /// <param name="applicationSetting"><see cref="IApplicationSetting"/>インスタンス</param>
    /// <returns>構築された<see cref="IConfigurationRoot"/></returns>
    internal static IConfigurationRoot AddAppConfiguration(this IServiceCollection services, IApplicationSetting applicationSetting)
    {
        var settingFileInfo = applicationSetting.GetConfigFileInfo();
        // The template copy must run before the builder refers to the file; if the file still
        // doesn't exist, the source is optional, so Build does not fail.
        CopyDefaultFileIfNotExist(settingFileInfo);
        var configurationBuilder = new ConfigurationBuilder()
                .AddJsonFile("appsettings.json")
                .AddJsonFile(settingFileInfo.FullName, true)
                .AddPackageFeed(() =>
                {
                    // The feed file gets the same copy-if-missing treatment as the settings file
                    // before it is handed to the package feed source.
                    var fileInfo = applicationSetting.GetPackageFeedFileInfo();
                    CopyDefaultFileIfNotExist(fileInfo);
                    return fileInfo;
                });

        // With DOTNET_ENVIRONMENT set to, for example, Development, appsettings.Development.json
        // is added after the base files and wins for any key they share. An unset or empty
        // variable adds nothing.
        var aspnetcoreEnvironment = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");
        if (!string.IsNullOrEmpty(aspnetcoreEnvironment))
        {
            configurationBuilder.AddJsonFile($"appsettings.{aspnetcoreEnvironment}.json", true)
                .AddPackageFeed(applicationSetting.GetPackageFeedFileInfo(aspnetcoreEnvironment)); // 環境ごとの設定ファイルが存在していたら読み込む
        }

        var configRoot = configurationBuilder.Build();
        services.BindPackageFeed(configRoot);
        services.AddSingleton<IConfiguration>(configRoot);
        return configRoot;
    }

    /// <summary>設定ファイルが存在しなかったらひな形ファイルからコピーする</summary>
    private static void CopyDefaultFileIfNotExist(IFileInfo targetFile)
    {
        // Copies only when the target is missing, so an existing user file is never overwritten.
        // The template is looked up under the same file name in the application base directory,
        // and any copy failure is ignored.
        if (!targetFile.FileSystem.File.Exists(targetFile.FullName))
        {
            var srcFile = Path.Combine(AppContext.BaseDirectory, targetFile.Name);
            if (targetFile.FileSystem.File.Exists(srcFile))
            {
                try
                {
                    targetFile.FileSystem.File.Copy(srcFile, targetFile.FullName);
                }
                catch
                {

                }
            }
        }
    }

    /// <summary>
    /// ViewModelの依存関係を注入する
    /// </summary>
    /// <param name="services"><see cref="IServiceCollection"/>インスタンス</param>
    /// <returns><see cref="IServiceCollection"/>インスタンス</returns>
    internal static IServiceCollection AddORiN3ConfiguratorViewModels(this IServiceCollection services)
    {
        // Each service is a singleton, so every consumer shares one instance.
        services.AddSingleton<IORiN3ConfiguratorBusyDialogService, ORiN3ConfiguratorBusyDialogService>();
        services.AddSingleton<IORiN3ConfiguratorCommonDialogService, ORiN3ConfiguratorCommonDialogService>();
        services.AddSingleton<IORiN3ConfiguratorMessageBoxService, ORiN3ConfiguratorMessageBoxService>();
        services.AddSingleton<IORiN3ConfiguratorDisplaySuppressibleDialogService, ORiN3ConfiguratorDisplaySuppressibleDialogService>();
        return services;
    }

    /// <summary>
    /// OpenTelemetryのサービスを追加する。
    /// </summary>
    internal static IServiceCollection AddORiN3ConfiguratorTelemetry(this IServiceCollection services, IConfigurationRoot configurationRoot, IRootDirectoryLocationProvider rootDirectoryLocationProvider)
    {
        var version = ApplicationProperty.Version;
        var versionStr = $"{version.Major}.{version.Minor}.{version.Build}";
        // The throw is reached only if FriendlyName is null.
        var applicationName = AppDomain.CurrentDomain.FriendlyName ?? throw new InvalidOperationException();

        // OpenTelemetry を利用したログ、トレース、メトリクスの有効化
        // ORiN3.Configurator テレメトリー
        services.AddTelemetryInstrumentation(applicationName, versionStr, configurationRoot, (loggingBuilder) =>
        {
            // OpenTelemetryのログ機能を利用して出力するログのログレベルを指定
            loggingBuilder.SetMinimumLevel(LogLevel.Trace);

            loggingBuilder.AddGalvolixFileLogger(options =>
            {
                // With version 1.2.3 and no output directory, or ".", logs go to the machine
                // directory under 1.2, while the telemetry version string above is 1.2.3.
                if (string.IsNullOrEmpty(options.OutputDir) || options.OutputDir == ".")
                {
                    // 出力先が指定されていない場合 (null or .) は
                    // マシンデータフォルダ + バージョン (メジャー番号.マイナー番号) を指定する
                    var ver = ApplicationProperty.Version;
                    var machineDir = rootDirectoryLocationProvider.MachineDir;
                    options.OutputDir = Path.Combine(machineDir.FullName, $"{ver.Major}.{ver.Minor}");
                }
            });
        });

        return services;
    }
}
