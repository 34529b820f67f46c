using System.IO.Abstractions;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Grpc.Net.Client;
using Message.Client.ORiN3.RemoteEngine.Internal.V1;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Data;
using ORiN3.Configurator.Model.Data.App.AppOption;
using ORiN3.Configurator.Model.Data.App.AppState;
using ORiN3.Configurator.Model.Data.Project;
using ORiN3.Configurator.Model.Data.Project.Monitoring;
using ORiN3.Configurator.Model.Logging;
using ORiN3.Configurator.Model.ORiN3s;
using ORiN3.Configurator.Model.Packages;
using ORiN3.Configurator.Model.Persistence;
using ORiN3.RemoteEngine.Client;
using ORiN3.Suite.Tests.ConfiguratorModel;
using ORiN3.Suite.Tests.Core;
using ORiN3.Suite.Tests.Provider;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorEngine;

/// <summary>
/// The Configurator's model services joined as App.CreateContainerExtension (012) joins them, for the net10.0
/// parts: the package feed file of the user folder read into the configuration (App.AddAppConfiguration), the
/// project data (045), the ORiN3 objects and remote engine getter (037), the engine client (023), the packages
/// (007, registered in the app by AddRemoteEngineDialogServices) and the system log (043). The project holds one
/// remote engine, at the core the test started. The WPF docking services (042) cannot load on net10.0: small
/// doubles (ConfiguratorServices) stand in for the layout the app state and the project vault keep.
/// </summary>
internal sealed class ConfiguratorEngineServices : IDisposable
{
    private static readonly Version AppVersion = new(1, 2);

    private readonly TestRootDirectoryLocationProvider _location = new(AppVersion);

    public ConfiguratorEngineServices(int corePort, Action<string> writePackageFeed = null)
    {
        var fileSystem = new FileSystem();
        // As App.LoadAppOption, the application settings come from a short-lived provider first.
        IFileInfo packageFeedFile;
        using (var initialization = new ServiceCollection()
            .AddSingleton<IFileSystem>(fileSystem)
            .AddSingleton<IRootDirectoryLocationProvider>(_location)
            .AddAppPersistenceService()
            .BuildServiceProvider(true))
        {
            packageFeedFile = initialization.GetRequiredService<IApplicationSetting>().GetPackageFeedFileInfo();
        }
        packageFeedFile.Directory!.Create();
        writePackageFeed?.Invoke(packageFeedFile.FullName);
        var configuration = new ConfigurationBuilder().AddPackageFeed(packageFeedFile).Build();

        Services = new ServiceCollection()
            .AddLogging()
            .AddSingleton<IConfiguration>(configuration)
            .BindPackageFeed(configuration)
            .AddSingleton<IFileSystem>(fileSystem)
            .AddSingleton<IRootDirectoryLocationProvider>(_location)
            .AddSingleton<IMessenger>(new WeakReferenceMessenger())
            .AddSingleton<ICryptoService, ConfiguratorServices.TestCryptoService>()
            .AddAppOptionService()
            .AddAppPersistenceService()
            .AddAppStateService()
            .AddSingleton<IDockControlStateCreator, ConfiguratorServices.DockControlStateCreatorDouble>()
            .AddSingleton<IProjectDisplayStateCreator, ConfiguratorServices.ProjectDisplayStateCreatorDouble>()
            .AddSingleton<IProjectDisplayStateBuilder, ConfiguratorServices.ProjectDisplayStateBuilderDouble>()
            .AddORiN3sServices()
            .AddProjectDataServices()
            .AddRemoteEngineClientServices()
            .AddDataServices()
            .AddPackageConfigurationServices()
            .AddLoggingServices()
            .AddMonitoringServices()
            .BuildServiceProvider(true);

        // The object containers follow the project tree through messages, as in the app where the explorer resolves them first.
        Services.GetRequiredService<Design.ORiN3.Configurator.Model.ORiN3s.Containers.IORiN3Containers>();

        Vault = Services.GetRequiredService<IProjectsVault>();
        var objects = Vault.GetORiN3Objects();
        Engine = objects.CreateORiN3("Engine1");
        Engine.Host = "127.0.0.1";
        Engine.Port = corePort;
        objects.AddORiN3Data(Engine);
    }

    public ServiceProvider Services { get; }

    public IProjectsVault Vault { get; }

    public IORiN3Data Engine { get; }

    public string UserFolder => _location.Root;

    /// <summary>
    /// Adds to the project a root object of the stand-in provider (auto-allocated port on 127.0.0.1), a controller
    /// under it and a double variable under that, as the object explorer adds them.
    /// </summary>
    public (IORiN3RootObjectData Root, IORiN3ControllerData Controller, IORiN3VariableData Variable) AddStandInObjects()
    {
        var objects = Vault.GetORiN3Objects();
        var root = objects.CreateRootObject("Root1");
        root.ProviderId = StandInProvider.UniqueId;
        root.Version = "1.0.0";
        Engine.AddORiN3RootObjectData(root);
        var controller = objects.CreateController("Controller1");
        controller.Type = "StandIn.Controller";
        root.AddORiN3ControllerData(controller);
        var variable = objects.CreateVariable("Variable1");
        variable.Type = "StandIn.Double";
        variable.ValueType = ORiN3VariableValueType.Double;
        controller.AddORiN3VariableData(variable);
        return (root, controller, variable);
    }

    public void Dispose()
    {
        Services.Dispose();
        _location.Dispose();
    }
}

/// <summary>
/// A daemon and the core it starts (EngineFixture), with the stand-in provider's package installed into the engine
/// (unsigned, so its bad signature is accepted) before the tests run.
/// </summary>
public sealed class StandInEngineFixture : IAsyncLifetime
{
    public EngineFixture Engine { get; } = new();

    public async Task InitializeAsync()
    {
        await Engine.InitializeAsync();
        var package = StandInProvider.Pack();
        try
        {
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(120));
            using var remoteEngine = await RemoteEngineInternal.AttachAsync(GrpcChannel.ForAddress(Engine.CoreUri), EngineFixture.CallTimeoutMilliseconds, cts.Token);
            await remoteEngine.InstallProviderAsync(false, false, true, false, File.ReadAllBytes(package), cts.Token);
        }
        catch
        {
            await Engine.DisposeAsync();
            throw;
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(package)!, true);
        }
    }

    public Task DisposeAsync() => Engine.DisposeAsync();
}
