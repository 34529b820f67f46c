// Stand-in provider (no real ORiN3 provider can be had here): started by the remote engine core as
// `dotnet ORiN3.Provider.StandIn.dll -t <json>` (or `-f <file>`), it serves the provider gRPC services on the endpoints
// it is given (and on a maintenance port on 127.0.0.1), answers the start-up handshake, writes its endpoints to the
// core's pipe and runs until RootObject.Shutdown or until it is killed.
using System.IO.Pipes;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Galvolix.CommonUtilities;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using ORiN3.Provider.StandIn;
using ORiN3.Provider.StandIn.Services;

StartupArgument argument;
try
{
    argument = StartupArgument.Parse(args);
}
catch (Exception e)
{
    Console.Error.WriteLine(e.Message);
    return 2;
}

// The config the core names (the installed .orin3providerconfig), else the one beside this program.
var configFile = !string.IsNullOrEmpty(argument.ConfigFile) && File.Exists(argument.ConfigFile)
    ? argument.ConfigFile
    : Path.Combine(AppContext.BaseDirectory, ".orin3providerconfig");
var configJson = File.Exists(configFile) ? File.ReadAllText(configFile) : "{}";
var providerName = JsonNode.Parse(configJson, documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })?["actualProviderName"]?.GetValue<string>()
    ?? "ORiN3.Provider.StandIn";

var settings = new ProviderSettings
{
    ProviderName = providerName,
    ConfigJson = configJson,
    UserDefinedId = Guid.TryParse(argument.UserDefinedId, out var userDefinedId) ? userDefinedId : Guid.NewGuid(),
};

// Port 0 asks for a free port: one is taken here so that the endpoint reported matches the one listened on.
var endpoints = argument.Endpoints.Select(it => (Info: it, Port: it.Port == 0 ? FreePort(IPAddress.Parse(it.Host)) : it.Port)).ToArray();
var maintenancePort = FreePort(IPAddress.Loopback);

var builder = WebApplication.CreateBuilder();
// Nothing goes to stdout: the core redirects it and stops reading once the provider has started.
builder.Logging.ClearProviders();
builder.Services.Configure<HostOptions>(options => options.ShutdownTimeout = TimeSpan.FromSeconds(3));
builder.WebHost.ConfigureKestrel(options =>
{
    foreach (var (info, port) in endpoints)
    {
        options.Listen(IPAddress.Parse(info.Host), port, listen =>
        {
            switch (info.ProtocolType)
            {
                case 0:
                    listen.Protocols = HttpProtocols.Http2;
                    break;
                case 1:
                    listen.Protocols = HttpProtocols.Http2;
                    listen.UseHttps(X509CertificateLoader.LoadPkcs12(info.Pfx, info.PfxPassword));
                    break;
                case 2:
                    listen.Protocols = HttpProtocols.Http1AndHttp2AndHttp3;
                    listen.UseHttps(X509CertificateLoader.LoadPkcs12(info.Pfx, info.PfxPassword));
                    break;
                default:
                    throw new NotSupportedException($"The stand-in provider does not serve protocol type {info.ProtocolType}.");
            }
        });
    }
    options.Listen(IPAddress.Loopback, maintenancePort, listen => listen.Protocols = HttpProtocols.Http2);
});
builder.Services.AddGrpc();
builder.Services.AddSingleton(settings);
builder.Services.AddSingleton<ObjectTable>();
builder.Services.AddSingleton<EventStreams>();

var app = builder.Build();
app.MapGrpcService<RootObjectServiceImpl>();
app.MapGrpcService<ControllerCreatorServiceImpl>();
app.MapGrpcService<ChildCreatorServiceImpl>();
app.MapGrpcService<ChildServiceImpl>();
app.MapGrpcService<ParentServiceImpl>();
app.MapGrpcService<BaseObjectServiceImpl>();
app.MapGrpcService<VariableServiceImpl>();
app.MapGrpcService<ExecutableServiceImpl>();
app.MapGrpcService<ResourceOpenerServiceImpl>();
app.MapGrpcService<FileServiceImpl>();
app.MapGrpcService<StreamServiceImpl>();
app.MapGrpcService<JobServiceImpl>();

ProviderInformation information;
try
{
    await app.StartAsync().ConfigureAwait(false);
    information = new ProviderInformation(
        0,
        string.Empty,
        endpoints.Select((it, index) => new ProviderEndPoint(
            index,
            new UriBuilder(it.Info.ProtocolType == 0 ? Uri.UriSchemeHttp : Uri.UriSchemeHttps, it.Info.Host, it.Port).Uri.ToString(),
            it.Info.ProtocolType)).ToArray(),
        maintenancePort,
        []);
}
catch (Exception e)
{
    // The core still gets an answer, with the reason.
    information = new ProviderInformation(1, e.Message, [], 0, []);
}

try
{
    await ReportToCoreAsync(argument, information).ConfigureAwait(false);
}
catch (Exception e)
{
    Console.Error.WriteLine($"The start-up report to the remote engine failed: {e.Message}");
    await app.StopAsync().ConfigureAwait(false);
    return 1;
}

if (information.WakeupResult != 0)
{
    return 1;
}

Console.Error.WriteLine($"{providerName} (stand-in provider) pid {Environment.ProcessId}: {string.Join(", ", information.EndPoints.Select(it => it.Uri))}, maintenance port {maintenancePort}");
await app.WaitForShutdownAsync().ConfigureAwait(false);
return 0;

// The handshake and the pipe: the pipe server is up before the handshake is signalled, since the core connects
// to it right after; it reads the information and answers "OK".
static async Task ReportToCoreAsync(StartupArgument argument, ProviderInformation information)
{
    using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
    NamedPipeServerStream pipe = string.IsNullOrEmpty(argument.PipeName)
        ? null
        : new NamedPipeServerStream(argument.PipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
    try
    {
        var handshake = argument.StartupHandshakeInformation;
        if (handshake is { EnableHandshake: true })
        {
            await Task.Run(() => HandshakeOverProcess.Notify(handshake.StartupFinishedEventName, handshake.StartupFinishedResponseEventName, timeout.Token)).ConfigureAwait(false);
        }

        if (pipe is null)
        {
            return;
        }

        await pipe.WaitForConnectionAsync(timeout.Token).ConfigureAwait(false);
        var json = JsonSerializer.SerializeToUtf8Bytes(information, StartupArgument.JsonOptions);
        await pipe.WriteAsync(json, timeout.Token).ConfigureAwait(false);
        await pipe.FlushAsync(timeout.Token).ConfigureAwait(false);

        var buffer = new byte[1024];
        var read = await pipe.ReadAsync(buffer, timeout.Token).ConfigureAwait(false);
        var response = JsonSerializer.Deserialize<PipeResponse>(Encoding.UTF8.GetString(buffer, 0, read), StartupArgument.JsonOptions);
        if (response?.Message != "OK")
        {
            throw new InvalidOperationException($"The remote engine answered {response?.Message}.");
        }
    }
    finally
    {
        pipe?.Dispose();
    }
}

static int FreePort(IPAddress address)
{
    using var listener = new TcpListener(address, 0);
    listener.Start();
    return ((IPEndPoint)listener.LocalEndpoint).Port;
}
