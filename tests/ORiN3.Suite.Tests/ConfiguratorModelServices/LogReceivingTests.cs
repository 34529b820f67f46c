using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using Design.ORiN3.GrpcChannelUtilities;
using Galvolix.AspNetCore.Logging;
using Galvolix.Logging;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.Model.ConfiguratorLog;
using ORiN3.RemoteEngine.Client;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModelServices
{
    /// <summary>
    /// GalvolixLogger is static and these tests turn its queue on: they run alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class GalvolixLogServiceCollection
    {
        public const string Name = "Galvolix log service";
    }

    /// <summary>
    /// The engine and provider log panels: the live log lines that a Galvolix LogService (as the core maps it with
    /// 041's MapGalvolixLogService) streams, received through Galvolix.LogReceiver and 031's log receivers.
    /// </summary>
    [Collection(GalvolixLogServiceCollection.Name)]
    public sealed class LogReceivingTests : IAsyncLifetime
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        private WebApplication _app;
        private Uri _uri;
        private LogLevel _logLevel;

        public async Task InitializeAsync()
        {
            _logLevel = GalvolixLogger.GetLogLevel();
            GalvolixLogger.SetLogLevel(LogLevel.Trace);

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, 0, listen => listen.Protocols = HttpProtocols.Http2));
            builder.Services.AddGrpc();
            builder.Services.AddGalvolixLogService();
            _app = builder.Build();
            _app.MapGalvolixLogService();
            await _app.StartAsync();
            var address = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.Single();
            _uri = new Uri(address);
        }

        public async Task DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
            GalvolixLogger.SetLogLevel(_logLevel);
        }

        /// <summary>
        /// Lines logged before the stream is open are not kept by the service, so the line is logged again until
        /// it arrives.
        /// </summary>
        private static async Task LogUntilAsync(Func<bool> received, LogLevel level, string message)
        {
            using var cts = new CancellationTokenSource(Timeout);
            while (!received())
            {
                GalvolixLogger.Log(level, message);
                await Task.Delay(100, cts.Token);
            }
        }

        /// <summary>
        /// The engine log panel's receiver: created for the engine's address, it keeps the newest lines up to the
        /// maximum count and hands them to the panel; removing it tells the panel and stops receiving.
        /// </summary>
        [Fact]
        public async Task LogReceiverManagerKeepsTheNewestLinesOfTheEngine()
        {
            using var services = new ServiceCollection().AddRemoteEngineClientServices().BuildServiceProvider();
            var pool = services.GetRequiredService<IGrpcChannelPool>();
            using var manager = new LogReceiverManager(pool);
            var changes = new ConcurrentQueue<LogReceiverChangedEventArgs>();
            manager.LogReceiverChanged += (sender, e) => changes.Enqueue(e);
            manager.SetMaxLogCount(3);

            manager.CreateLogReceiver(_uri, null);
            var created = Assert.Single(changes);
            Assert.Equal(LogReceiverChangedType.Created, created.LogReceiverChangedType);
            Assert.Same(pool.Get(_uri), created.Channel);
            var logReceiver = manager.GetLogReceiver(_uri, null);
            Assert.Same(created.LogReceiver, logReceiver);
            var forwarded = new ConcurrentQueue<ILogData>();
            logReceiver.LogReceived += (sender, e) => forwarded.Enqueue(e.Log);

            await LogUntilAsync(() => forwarded.Any(x => x.Message == "first"), LogLevel.Information, "first");
            for (var i = 1; i <= 4; i++)
            {
                GalvolixLogger.LogInformation("line {0}", i);
            }
            using (var cts = new CancellationTokenSource(Timeout))
            {
                while (!forwarded.Any(x => x.Message == "line 4"))
                {
                    await Task.Delay(50, cts.Token);
                }
            }

            Assert.Equal(new[] { "line 2", "line 3", "line 4" }, logReceiver.GetStoredLogs().Select(x => x.Message));
            Assert.Equal(new[] { "line 3", "line 4" }, logReceiver.GetStoredLogs(2).Select(x => x.Message));

            manager.RemoveLogReceiver(_uri, null);
            Assert.Equal(LogReceiverChangedType.Removed, changes.Last().LogReceiverChangedType);
            Assert.Same(logReceiver, changes.Last().LogReceiver);
            var count = forwarded.Count;
            GalvolixLogger.LogInformation("after removing");
            await Task.Delay(500);
            Assert.Equal(count, forwarded.Count);
            // A removed receiver is not handed out again: the address gets a new, empty one.
            Assert.NotSame(logReceiver, manager.GetLogReceiver(_uri, null));
            Assert.Empty(manager.GetLogReceiver(_uri, null).GetStoredLogs());
        }
    }
}
