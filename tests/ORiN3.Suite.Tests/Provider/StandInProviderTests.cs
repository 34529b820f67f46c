using Grpc.Net.Client;
using Message.Client.ORiN3.Provider;
using Message.Client.ORiN3.Provider.V1;
using Xunit;

namespace ORiN3.Suite.Tests.Provider;

/// <summary>
/// The stand-in provider started as the core starts a provider, driven through 032's ORiN3RootObject.
/// </summary>
public class StandInProviderTests
{
    [Fact(Timeout = 120_000)]
    public async Task StartedAsTheCoreDoes_ServesObjectsAndValues_UntilShutdown()
    {
        var config = StandInProvider.CopyToTemp();
        using var provider = await StandInProvider.StartAsCoreAsync(config);
        Assert.Equal(0, provider.Information["wakeupResult"]!.GetValue<int>());
        Assert.StartsWith("http://127.0.0.1:", provider.EndPoint);

        using var channel = GrpcChannel.ForAddress(provider.EndPoint);
        var root = await ORiN3RootObject.AttachAsync(channel, 10_000);
        var information = await root.GetInformationAsync();
        Assert.Contains(StandInProvider.UniqueId, information.ORiN3ProviderConfig);

        var controller = await root.CreateControllerAsync("ctrl", "StandIn.Controller", "{}");
        var variable = await controller.CreateVariableAsync<int>("value", "StandIn.Int32", "{}");
        Assert.Equal(0, await variable.GetValueAsync());
        await variable.SetValueAsync(42);
        Assert.Equal(42, await variable.GetValueAsync());

        var text = await controller.CreateVariableAsync<string>("text", "StandIn.String", "{}");
        await text.SetValueAsync("hello");
        Assert.Equal("hello", await text.GetValueAsync());

        var childIds = await controller.GetChildIdsAsync();
        Assert.Equal(2, childIds.Length);
        var child = await controller.GetChildAsync(variable.Id);
        Assert.Equal(42, await ((Design.ORiN3.Provider.V1.IVariable<int>)child).GetValueAsync());

        await variable.SetTagAsync("unit", "mm");
        Assert.Equal("mm", await variable.GetTagAsync("unit"));
        Assert.Equal(["unit"], await variable.GetTagKeysAsync());

        var registration = await root.RegisterValuesAsync([variable.Id, text.Id]);
        var set = await root.SetValuesAsync(registration, [7, "seven"]);
        Assert.All(set, it => Assert.True(it.Succeeded, it.Detail));
        var values = await root.GetValuesAsync(registration);
        Assert.Equal([7, (object)"seven"], values.Select(it => it.Value));

        await root.ShutdownAsync();
        root.Dispose();
        using var exit = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        await provider.Process.WaitForExitAsync(exit.Token);
        Assert.Equal(0, provider.Process.ExitCode);
    }

    [Fact(Timeout = 120_000)]
    public async Task ValueOfAnotherType_IsRefused_AndTheStoredValueStays()
    {
        var config = StandInProvider.CopyToTemp();
        using var provider = await StandInProvider.StartAsCoreAsync(config);
        using var channel = GrpcChannel.ForAddress(provider.EndPoint);
        using var root = await ORiN3RootObject.AttachAsync(channel, 10_000);
        var controller = await root.CreateControllerAsync("ctrl", "StandIn.Controller", "{}");
        var variable = await controller.CreateVariableAsync<int>("value", "StandIn.Int32", "{}");
        await variable.SetValueAsync(5);

        var registration = await root.RegisterValuesAsync([variable.Id]);
        var set = await root.SetValuesAsync(registration, ["not a number"]);
        Assert.False(Assert.Single(set).Succeeded);
        Assert.Equal(5, await variable.GetValueAsync());

        // A second child of the same name is refused.
        await Assert.ThrowsAsync<ProviderClientException>(() => controller.CreateVariableAsync<int>("value", "StandIn.Int32", "{}"));
        await root.ShutdownAsync();
    }

    [Fact(Timeout = 120_000)]
    public async Task StartedWithAnArgumentFile_ListensOnTheGivenPort_AndAnswersOverTheMaintenancePort()
    {
        var port = FreePort();
        var config = StandInProvider.CopyToTemp();
        using var provider = await StandInProvider.StartAsCoreAsync(config, port, argumentFile: true);
        Assert.Equal($"http://127.0.0.1:{port}/", provider.EndPoint);

        // The daemon ends a provider through this port.
        using var channel = GrpcChannel.ForAddress($"http://127.0.0.1:{provider.MaintenancePort}");
        var root = await ORiN3RootObject.AttachAsync(channel, 10_000);
        Assert.Contains(StandInProvider.UniqueId, (await root.GetInformationAsync()).ORiN3ProviderConfig);
        await root.ShutdownAsync();
        using var exit = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        await provider.Process.WaitForExitAsync(exit.Token);
        Assert.Equal(0, provider.Process.ExitCode);
    }

    private static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
