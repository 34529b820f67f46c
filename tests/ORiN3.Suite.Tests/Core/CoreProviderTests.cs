/*
 * Starts the engine fixture, installs through the core the provider package built by
 * StandInProvider.Pack, and checks that the core's manual server then lists and serves that
 * provider's documentation. The fixture is shared by both tests in the class. The tests use plain
 * HTTP against ManualUri with redirects and the proxy turned off, so the redirect from a
 * provider's manual folder to its index page is seen exactly as sent.
 */
using System.Net;
using Grpc.Net.Client;
using Message.Client.ORiN3.RemoteEngine.Internal.V1;
using ORiN3.Suite.Tests.Provider;
using Xunit;

namespace ORiN3.Suite.Tests.Core;

/// <summary>The daemon and its core with the stand-in provider's package installed through the core.</summary>
public sealed class StandInInstalledFixture : IAsyncLifetime
{
    public EngineFixture Engine { get; } = new();

    public async Task InitializeAsync()
    {
        // The engine starts first because the install goes through its core address.
        await Engine.InitializeAsync();
        try
        {
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(120));
            // One 120 second token covers both attaching and installing.
            using var remoteEngine = await RemoteEngineInternal.AttachAsync(GrpcChannel.ForAddress(Engine.CoreUri), EngineFixture.CallTimeoutMilliseconds, cts.Token);
            // The package is not signed: its bad signature is accepted.
            await remoteEngine.InstallProviderAsync(false, false, true, false, File.ReadAllBytes(StandInProvider.Pack()), cts.Token);
        }
        catch
        {
            // If attaching or installing fails, the engine started above is disposed here before
            // the exception is rethrown, so its daemon is not left running.
            await Engine.DisposeAsync();
            throw;
        }
    }

    public Task DisposeAsync() => Engine.DisposeAsync();
}

/// <summary>The core serves an installed provider's manual.</summary>
[Collection(RemoteEnginedCollection.Name)]
public class CoreProviderTests : IClassFixture<StandInInstalledFixture>
{
    private readonly EngineFixture _engine;

    public CoreProviderTests(StandInInstalledFixture fixture) => _engine = fixture.Engine;

    [Fact]
    public async Task ProviderManual_ListedAndServed()
    {
        // AllowAutoRedirect is off so the 302 and its Location header can be checked, and UseProxy
        // is off so requests go straight to the engine.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false }) { BaseAddress = _engine.ManualUri, Timeout = TimeSpan.FromSeconds(60) };

        var index = await http.GetStringAsync("/manual/");
        Assert.Contains(StandInProvider.Name, index);
        // The index must link the provider by its unique id, version 1.0.0 and the default folder.
        Assert.Contains($"provider/{StandInProvider.UniqueId}/1.0.0/default/", index);

        var redirect = await http.GetAsync($"/manual/provider/{StandInProvider.UniqueId}/1.0.0/default/");
        Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
        var location = redirect.Headers.Location!.ToString();
        Assert.EndsWith("/index.html", location);

        var page = await http.GetAsync(location);
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Equal("text/html", page.Content.Headers.ContentType!.MediaType);
        // The served page must equal, character for character, the index.html in the provider's
        // Doc output folder.
        Assert.Equal(File.ReadAllText(Path.Combine(StandInProvider.OutputFolder, "Doc", "index.html")), await page.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ProviderManual_StillServedAfterItsMissingLicenseIsAskedFor()
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false }) { BaseAddress = _engine.ManualUri, Timeout = TimeSpan.FromSeconds(60) };

        // The stand-in provider has a manual and no licence.
        Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync($"/license/provider/{StandInProvider.UniqueId}/1.0.0/default")).StatusCode);

        // The manual must still be found after the licence request returned 404.
        var page = await http.GetAsync($"/manual/provider/{StandInProvider.UniqueId}/1.0.0/default/index.html");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
    }
}
