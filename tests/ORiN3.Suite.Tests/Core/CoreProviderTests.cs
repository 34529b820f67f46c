using System.Net;
using Design.ORiN3.Provider.Core.V1.Telemetry;
using Design.ORiN3.RemoteEngine.V1;
using Design.ORiN3.RemoteEngineEx.V1;
using Grpc.Net.Client;
using Message.Client.ORiN3.RemoteEngine.Internal.V1;
using Message.Client.ORiN3.RemoteEngine.V1;
using ORiN3.Suite.Tests.Provider;
using Xunit;

namespace ORiN3.Suite.Tests.Core;

/// <summary>The daemon and its core with the stand-in provider's package installed through the core.</summary>
public sealed class StandInInstalledFixture : IAsyncLifetime
{
    public EngineFixture Engine { get; } = new();

    public async Task InitializeAsync()
    {
        await Engine.InitializeAsync();
        try
        {
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(120));
            using var remoteEngine = await RemoteEngineInternal.AttachAsync(GrpcChannel.ForAddress(Engine.CoreUri), EngineFixture.CallTimeoutMilliseconds, cts.Token);
            // The package is not signed: its bad signature is accepted.
            await remoteEngine.InstallProviderAsync(false, false, true, false, File.ReadAllBytes(StandInProvider.Pack()), cts.Token);
        }
        catch
        {
            await Engine.DisposeAsync();
            throw;
        }
    }

    public Task DisposeAsync() => Engine.DisposeAsync();
}

/// <summary>The core starts an installed provider (ProviderWakeupper), lists and ends it, and serves its manual.</summary>
[Collection(RemoteEnginedCollection.Name)]
public class CoreProviderTests : IClassFixture<StandInInstalledFixture>
{
    private readonly EngineFixture _engine;

    public CoreProviderTests(StandInInstalledFixture fixture) => _engine = fixture.Engine;

    [Fact]
    public async Task WakeupProvider_StandIn_RunsUntilTerminated()
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(120));
        using var remoteEngine = await RemoteEngineInternal.AttachAsync(GrpcChannel.ForAddress(_engine.CoreUri), EngineFixture.CallTimeoutMilliseconds, cts.Token);
        var available = await remoteEngine.GetAvailableProvidersAsync(GetAvailableProvidersOption.All, cts.Token).ToArrayAsync(cts.Token);
        Assert.Single(available);

        var result = await remoteEngine.WakeupProviderAsync(
            StandInProvider.UniqueId,
            "1.0.0",
            false,
            [new ProviderEndpoint(0, "127.0.0.1", 0, [])],
            ORiN3LogLevel.Information,
            new TelemetryOption(false, [], new Dictionary<string, string>()),
            new Dictionary<string, string>(),
            cts.Token);

        Assert.NotEqual(Guid.Empty, result.Id);
        var endpoint = Assert.Single(result.ProviderInformation.EndPoints);
        Assert.StartsWith("http://127.0.0.1:", endpoint.Uri);
        var process = Assert.Single(await remoteEngine.ListProviderProcessAsync(string.Empty, cts.Token).ToArrayAsync(cts.Token));
        Assert.Equal(result.Id, process.Id);
        Assert.Equal(1, (await remoteEngine.GetStatusAsync(cts.Token)).RunningProviderCount);

        await remoteEngine.TerminateProviderAsync(result.Id, cts.Token);

        Assert.Empty(await remoteEngine.ListProviderProcessAsync(string.Empty, cts.Token).ToArrayAsync(cts.Token));
        // An id the core does not run.
        await Assert.ThrowsAsync<Message.Client.ORiN3.RemoteEngine.RemoteEngineClientException>(() => remoteEngine.TerminateProviderAsync(Guid.NewGuid(), cts.Token));
    }

    [Fact]
    public async Task ProviderManual_ListedAndServed()
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false }) { BaseAddress = _engine.ManualUri, Timeout = TimeSpan.FromSeconds(60) };

        var index = await http.GetStringAsync("/manual/");
        Assert.Contains(StandInProvider.Name, index);
        Assert.Contains($"provider/{StandInProvider.UniqueId}/1.0.0/default/", index);

        var redirect = await http.GetAsync($"/manual/provider/{StandInProvider.UniqueId}/1.0.0/default/");
        Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
        var location = redirect.Headers.Location!.ToString();
        Assert.EndsWith("/index.html", location);

        var page = await http.GetAsync(location);
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Equal("text/html", page.Content.Headers.ContentType!.MediaType);
        Assert.Equal(File.ReadAllText(Path.Combine(StandInProvider.OutputFolder, "Doc", "index.html")), await page.Content.ReadAsStringAsync());
    }
}
