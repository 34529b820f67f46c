using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Logging;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Attaching;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1.Characteristic;
using Message.Client.Galvolix.Logging;
using Message.Client.ORiN3.RemoteEngine;
using Message.Galvolix.Logging;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Suite.Tests.Core;
using ORiN3.Suite.Tests.Provider;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorEngine;

/// <summary>
/// The Configurator's model parts against a running engine (daemon 006 + core 026 on 127.0.0.1) with the stand-in
/// provider installed: the connection, the project's objects attached to the live provider, the variable monitor's
/// path, and the engine and system logs.
/// </summary>
[Collection(RemoteEnginedCollection.Name)]
public class ConfiguratorEngineTests : IClassFixture<StandInEngineFixture>
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(120);

    private readonly EngineFixture _engine;

    public ConfiguratorEngineTests(StandInEngineFixture fixture) => _engine = fixture.Engine;

    private static async Task WaitUntilAsync(Func<bool> condition, CancellationToken token)
    {
        while (!condition())
        {
            await Task.Delay(100, token);
        }
    }

    [Fact(Timeout = 180_000)]
    public async Task TheProjectsEngine_IsConnected_StatusAndAvailableProvidersAreRead()
    {
        using var cts = new CancellationTokenSource(Timeout);
        using var configurator = new ConfiguratorEngineServices(_engine.CorePort);
        var services = configurator.Services;

        // The health checker polls the engine the project names and keeps its status.
        var connection = services.GetRequiredService<IRemoteEngineConnectionStatus>();
        await WaitUntilAsync(() => connection.Connected, cts.Token);
        var status = connection.Status;
        Assert.NotNull(status);
        Assert.Equal(Dns.GetHostName(), status.Host);
        Assert.Equal(OSPlatform.Linux, status.OSPlatform);
        Assert.True(Guid.TryParse(status.InstanceId, out _), status.InstanceId);

        var getter = services.GetRequiredService<IRemoteEngineGetter>();
        Assert.Equal("127.0.0.1", getter.Host);
        Assert.Equal(_engine.CorePort, getter.Port);
        using (var remoteEngine = await getter.GetAsync(cts.Token))
        {
            Assert.Equal(status.InstanceId, (await remoteEngine.GetStatusAsync(cts.Token)).InstanceId);
        }

        // The installed stand-in, with its provider config and its package's information.
        var providers = await services.GetRequiredService<IAvailableProvidersStore>().GetAsync(cts.Token);
        var standIn = Assert.Single(providers);
        Assert.Equal(StandInProvider.UniqueId, standIn.ProviderConfig.UniqueId);
        Assert.Equal("1.0.0", standIn.ProviderConfig.Version);
        Assert.False(standIn.Attached);
        Assert.Equal(StandInProvider.Name, standIn.PackageInfo.Id);
        Assert.Equal("1.0.0", standIn.PackageInfo.Version);
        // The kept list (the explorer's and the dialogs' reading) holds it too.
        Assert.Equal(StandInProvider.UniqueId, Assert.Single(await services.GetRequiredService<IAvailableProvidersStore>().GetCacheAsync(cts.Token)).ProviderConfig.UniqueId);
    }

    [Fact(Timeout = 180_000)]
    public async Task TheProjectsObjects_AreCreatedOnTheStandIn_ValueSetAndGot_Executed_TagsRead()
    {
        using var cts = new CancellationTokenSource(Timeout);
        using var configurator = new ConfiguratorEngineServices(_engine.CorePort);
        var services = configurator.Services;
        var (rootData, controllerData, variableData) = configurator.AddStandInObjects();
        // The tag text of the project, in the serialized form the object editor writes it in.
        var serializer = services.GetRequiredService<IObjectValueSerializer>();
        var deserializer = services.GetRequiredService<IObjectValueDeserializer>();
        var tagData = serializer.FromObject(new Dictionary<string, object> { ["site"] = "line 1", ["axis"] = 3 });
        Assert.Equal(ORiN3ValueType.ObjectDictionary, tagData.Type);
        controllerData.Tag = tagData.Value;
        var containers = services.GetRequiredService<IORiN3Containers>();
        var root = containers.GetORiN3RootObject(rootData.Id);
        var controller = containers.GetORiN3Controller(controllerData.Id);
        var variable = containers.GetORiN3Variable(variableData.Id);
        Assert.False(controller.CanCreate);

        // Create all (the explorer's "create"): the engine wakes the provider up, the root object is attached at the
        // port the provider took, then the controller is created and connected and the variable created under it.
        // (controller.Opened is not asserted: the stand-in's status has no "started" bit, see stubs/ORiN3.Provider.StandIn/ObjectTable.cs Status.)
        await root.CreateAllAsync(cts.Token);
        try
        {
            Assert.True(root.Attached);
            Assert.NotEqual(0, rootData.Port);
            Assert.True(controller.Attached);
            Assert.True(variable.Attached);

            await variable.SetValueAsync("12.5", cts.Token);
            Assert.Equal("12.5", await variable.GetValueAsync(cts.Token));

            // A command as the execute tab runs it, with its arguments and results in the serialized form.
            var results = await ((IExecutable)controller.Object).ExecuteAsync("Echo",
                new Dictionary<string, object> { ["speed"] = deserializer.ToObject(ORiN3ValueType.Int32, "7")! }, cts.Token);
            var echoed = serializer.FromObject(Assert.Single(results).Value);
            Assert.Equal(ORiN3ValueType.Int32, echoed.Type);
            Assert.Equal("7", echoed.Value);

            // The project's tags were set at creation; one more is set through the container. A string travels as a JSON string.
            await controller.SetTagAsync("owner", ORiN3ValueType.String, "\"cell 2\"", cts.Token);
            var tags = await controller.GetTagsAsync(cts.Token).ToArrayAsync(cts.Token);
            Assert.Equal(new[] { "axis", "owner", "site" }, tags.Select(it => it.Key));
            Assert.Equal(ORiN3ValueType.String, tags.Single(it => it.Key == "owner").ValueType);
            Assert.Equal("\"cell 2\"", tags.Single(it => it.Key == "owner").Value);
            Assert.Equal("\"line 1\"", tags.Single(it => it.Key == "site").Value);
            await controller.RemoveTagAsync("owner", cts.Token);
            Assert.Equal(new[] { "axis", "site" }, await controller.GetTagKeysAsync(cts.Token));

            // Detached and attached again (the attach dialog's way to a running provider): found by name and option.
            var attacher = services.GetRequiredService<IORiN3Attacher>();
            await attacher.DetachAsync(rootData, cts.Token);
            Assert.False(root.Attached);
            Assert.False(variable.Attached);
            await attacher.AttachAsync(rootData, ((IORiN3RootObjectContainer)root).LastAttachedUri!.ToString(), cts.Token);
            await attacher.RefreshChildrenCacheAsync(rootData, cts.Token);
            await controller.AttachAsync(cts.Token);
            await attacher.RefreshChildrenCacheAsync(controllerData, cts.Token);
            await variable.AttachAsync(cts.Token);
            Assert.Equal("12.5", await variable.GetValueAsync(cts.Token));
        }
        finally
        {
            // Deleting the root object shuts the provider down.
            await root.DeleteAsync(CancellationToken.None);
        }
        Assert.False(root.Attached);
    }
    [Fact(Timeout = 180_000)]
    public async Task AMonitoredVariable_IsSampledAndWrittenThroughItsContainer_NotWhileDetached()
    {
        using var cts = new CancellationTokenSource(Timeout);
        using var configurator = new ConfiguratorEngineServices(_engine.CorePort);
        var services = configurator.Services;
        var (rootData, _, variableData) = configurator.AddStandInObjects();
        var vault = configurator.Vault;
        var containers = services.GetRequiredService<IORiN3Containers>();
        var root = containers.GetORiN3RootObject(rootData.Id);
        await root.CreateAllAsync(cts.Token);
        try
        {
            // A monitoring item resolves its target's full name ("Engine1.Root1.Controller1.Variable1") to the project's
            // variable through the word database
            // (MonitoringItemViewModel); the given SQL of that lookup does not run (045 WordDB/Sql.resx
            // SelectIdAndAttributeByName, see ConfiguratorModel/WordDBTests), so the id is taken from the project as the
            // lookup gives it. Each sampling tick then reads the variable's container by that id (VariableMonitorPanelViewModel).
            var workspace = vault.GetWorkspaces().Single();
            var variableId = vault.GetORiN3Objects(workspace.Id).CreateVariableId(Guid.Parse(variableData.Id.ToString()));
            var monitored = containers.GetORiN3Variable(variableId);
            Assert.True(monitored.Attached);

            // A value written (as the monitor's cell editor writes it) is read back on the next sample.
            await monitored.SetValueAsync("1.5", cts.Token);
            Assert.Equal("1.5", await monitored.GetValueAsync(cts.Token));
            await monitored.SetValueAsync("-2.25", cts.Token);
            Assert.Equal("-2.25", await monitored.GetValueAsync(cts.Token));

            // A sample of a detached variable is not read (the item shows "not working").
            await services.GetRequiredService<IORiN3Attacher>().DetachAsync(rootData, cts.Token);
            Assert.False(containers.GetORiN3Variable(variableId).Attached);
            await Assert.ThrowsAsync<InvalidOperationException>(() => monitored.GetValueAsync(cts.Token));
            await root.AttachAsync(((IORiN3RootObjectContainer)root).LastAttachedUri!.ToString(), cts.Token);
        }
        finally
        {
            await root.DeleteAsync(CancellationToken.None);
        }
    }

    [Fact(Timeout = 180_000)]
    public async Task TheEngineLogFiles_AndTheSystemJournal_AreDownloaded()
    {
        using var cts = new CancellationTokenSource(Timeout);
        using var configurator = new ConfiguratorEngineServices(_engine.CorePort);
        var services = configurator.Services;

        // The remote engine log dialog: the engine's own log files, zipped, from the engine the project names.
        byte[] logFiles;
        using (var remoteEngine = await services.GetRequiredService<IRemoteEngineGetter>().GetAsync(cts.Token))
        {
            logFiles = (await remoteEngine.GetLogFilesAsync(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1), true, false, false, [], cts.Token)
                .ToArrayAsync(cts.Token)).SelectMany(it => it).ToArray();
        }
        using (var zip = new ZipArchive(new MemoryStream(logFiles)))
        {
            Assert.Contains(zip.Entries, entry => entry.FullName.Replace('\\', '/').StartsWith("ORiN3.RemoteEngine.Core/logs/"));
        }

        // The system log dialog on an engine that runs on Linux: the journal (journalctl), zipped, into the chosen file.
        var systemLog = services.GetRequiredService<ILoggingServiceFactory>().CreateSystemLogService(configurator.Engine.Uri, configurator.Engine.Certificate);
        var fileSystem = services.GetRequiredService<System.IO.Abstractions.IFileSystem>();
        var journal = fileSystem.FileInfo.New(Path.Combine(configurator.UserFolder, "systemlog.zip"));
        await systemLog.DownloadLinuxJournalAsync(journal, DateTime.Now.AddMinutes(-10), DateTime.Now, cts.Token);
        journal.Refresh();
        Assert.True(journal.Exists);
        using (var zip = ZipFile.OpenRead(journal.FullName))
        {
            Assert.Contains(zip.Entries, entry => entry.Name == "journal.log");
        }

        // The Windows event logs do not exist there: the engine answers NotSupport, which the dialog shows as
        // "not supported on this OS", and no file is left behind.
        var names = await Assert.ThrowsAsync<GalvolixLoggingClientException>(() => systemLog.EnumerateWindowsEventLogNamesAsync(cts.Token));
        Assert.Equal(ReasonCodes.LogNotSupportedOS, names.ResultCode);
        var eventLog = fileSystem.FileInfo.New(Path.Combine(configurator.UserFolder, "eventlog.zip"));
        var download = await Assert.ThrowsAsync<GalvolixLoggingClientException>(() =>
            systemLog.DownloadWindowsEventLogAsync(eventLog, ["System"], ["en-US"], DateTime.Now.AddMinutes(-10), DateTime.Now, cts.Token));
        Assert.Equal(ReasonCodes.LogNotSupportedOS, download.ResultCode);
        Assert.False(File.Exists(eventLog.FullName));
    }
    [Fact(Timeout = 180_000)]
    public async Task ARootObject_OnAnAnyAddress_OrOfAProviderTheEngineLacks_IsNotCreated()
    {
        using var cts = new CancellationTokenSource(Timeout);
        using var configurator = new ConfiguratorEngineServices(_engine.CorePort);
        var (rootData, controllerData, _) = configurator.AddStandInObjects();
        var containers = configurator.Services.GetRequiredService<IORiN3Containers>();
        var root = containers.GetORiN3RootObject(rootData.Id);

        // A wildcard address could be listened on but not connected to: refused before the engine is asked.
        rootData.Host = "0.0.0.0";
        var anyAddress = await Assert.ThrowsAsync<InvalidOperationException>(() => root.CreateAsync(cts.Token));
        Assert.NotNull(anyAddress.InnerException);

        // The engine has no provider of that id: its refusal of the wakeup is the inner exception.
        rootData.Host = "127.0.0.1";
        rootData.ProviderId = Guid.NewGuid().ToString().ToUpperInvariant();
        var unknown = await Assert.ThrowsAsync<InvalidOperationException>(() => root.CreateAsync(cts.Token));
        Assert.IsType<RemoteEngineClientException>(unknown.InnerException);
        Assert.Equal(anyAddress.Message, unknown.Message);

        // Nothing was created, and a root object whose port is allocated at start cannot be attached by address.
        Assert.False(root.Attached);
        Assert.False(containers.GetORiN3Controller(controllerData.Id).CanCreate);
        await Assert.ThrowsAsync<InvalidOperationException>(() => root.AttachAsync(cts.Token));
    }

    [Fact(Timeout = 180_000)]
    public async Task ARootObject_IsAttachedToARunningProvider_OnlyWhenItsIdAndVersionMatch()
    {
        using var cts = new CancellationTokenSource(Timeout);
        using var configurator = new ConfiguratorEngineServices(_engine.CorePort);
        var (rootData, _, _) = configurator.AddStandInObjects();
        var containers = configurator.Services.GetRequiredService<IORiN3Containers>();
        var running = (IORiN3RootObjectContainer)containers.GetORiN3RootObject(rootData.Id);
        await running.CreateAsync(cts.Token);
        try
        {
            var endpoint = running.LastAttachedUri!.ToString();
            var objects = configurator.Vault.GetORiN3Objects();

            // Another root object of the project, attached to the same provider by its address (the attach dialog).
            var other = objects.CreateRootObject("Root2");
            other.ProviderId = StandInProvider.UniqueId;
            configurator.Engine.AddORiN3RootObjectData(other);
            var attacher = configurator.Services.GetRequiredService<IORiN3Attacher>();
            var otherContainer = containers.GetORiN3RootObject(other.Id);

            // Another version of the provider: the provider at the address is not the one configured.
            other.Version = "2.0.0";
            await Assert.ThrowsAsync<InvalidOperationException>(() => attacher.AttachAsync(other, endpoint, cts.Token));
            Assert.False(otherContainer.Attached);
            // A version range that holds the provider's 1.0.0, and then one that does not.
            other.Version = "[1.0.0, 2.0.0)";
            await attacher.AttachAsync(other, endpoint, cts.Token);
            Assert.True(otherContainer.Attached);
            await attacher.DetachAsync(other, cts.Token);
            other.Version = "(1.0.0, 2.0.0)";
            await Assert.ThrowsAsync<InvalidOperationException>(() => attacher.AttachAsync(other, endpoint, cts.Token));
            // A version that is neither a version nor a range.
            other.Version = "1.0.0 or later";
            await Assert.ThrowsAsync<FormatException>(() => attacher.AttachAsync(other, endpoint, cts.Token));
            Assert.False(otherContainer.Attached);
        }
        finally
        {
            await running.DeleteAsync(CancellationToken.None);
        }
    }

    [Fact(Timeout = 180_000)]
    public async Task AFailedProviderListReload_IsRetriedOnTheNextRead()
    {
        using var cts = new CancellationTokenSource(Timeout);
        using var configurator = new ConfiguratorEngineServices(_engine.CorePort);
        var store = configurator.Services.GetRequiredService<IAvailableProvidersStore>();
        Assert.Single(await store.GetAsync(cts.Token));

        // The engine is briefly unreachable (a port nothing listens on) while a reload is forced: it fails.
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var deadPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        configurator.Engine.Port = deadPort;
        await Assert.ThrowsAnyAsync<Exception>(() => store.GetAsync(cts.Token));

        // Reachable again at the same address: the kept list is read again, not left empty.
        configurator.Engine.Port = _engine.CorePort;
        var standIn = Assert.Single(await store.GetCacheAsync(cts.Token));
        Assert.Equal(StandInProvider.UniqueId, standIn.ProviderConfig.UniqueId);
    }
}
