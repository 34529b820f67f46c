using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace ORiN3.Suite.Tests.Cli;

/// <summary>
/// A daemon (006, ORiN3.RemoteEngined, with the core beside it) started for these tests from a temp copy of its build
/// output: its own ports of 127.0.0.1 in remoteenginedsettings.json / remoteenginecoresettings.json and its own settings
/// folder (GALVOLIX_COMMON_APPLICATION_DATA). The engine's endpoint and manual endpoint are moved to 127.0.0.1 before
/// anything starts the core. It is killed (with the core) at the end.
/// </summary>
public sealed class DaemonFixture : IAsyncLifetime
{
    private static readonly TimeSpan StartTimeout = TimeSpan.FromMinutes(5);
    private readonly string _root = Path.Combine(Path.GetTempPath(), "orin3-cli-tests", Guid.NewGuid().ToString("N"));
    private readonly StringBuilder _log = new();
    private Process _daemon;
    private string _password;

    public string Endpoint { get; private set; }

    public string Cli { get; private set; }

    public string SettingsFolder => Path.Combine(_root, "data");

    public int EnginePort { get; private set; }

    public int ManualPort { get; private set; }

    public string DaemonDll { get; private set; }

    public string Log
    {
        get
        {
            lock (_log)
            {
                return _log.ToString();
            }
        }
    }

    public async Task InitializeAsync()
    {
        var app = Path.Combine(_root, "app");
        CliProcess.CopyFolder(CliProcess.OutputOf("006_ORiN3RemoteEngined", "ORiN3.RemoteEngined.dll"), app);
        DaemonDll = Path.Combine(app, "ORiN3.RemoteEngined.dll");
        Assert.True(File.Exists(Path.Combine(app, "ORiN3.RemoteEngine.Core.dll")), "the core is not built beside the daemon");

        var daemonPort = CliProcess.FreePort();
        var corePort = CliProcess.FreePort();
        Endpoint = $"http://127.0.0.1:{daemonPort}";

        var daemonSettingsFile = Path.Combine(app, "remoteenginedsettings.json");
        var daemonSettings = JsonNode.Parse(File.ReadAllText(daemonSettingsFile))!;
        daemonSettings["Kestrel"]!["Endpoints"]!["RemoteEnginedService"]!["Url"] = Endpoint;
        daemonSettings["RemoteEngineCoreUrl"] = $"http://127.0.0.1:{corePort}";
        daemonSettings["LicenseServerUrl"] = $"http://127.0.0.1:{CliProcess.FreePort()}/api/network-license";
        File.WriteAllText(daemonSettingsFile, daemonSettings.ToJsonString());

        var coreSettingsFile = Path.Combine(app, "remoteenginecoresettings.json");
        var coreSettings = JsonNode.Parse(File.ReadAllText(coreSettingsFile))!;
        coreSettings["MaintenanceEndpoint"] = $"127.0.0.1:{corePort}";
        coreSettings["RemoteEnginedEndpoint"] = Endpoint;
        File.WriteAllText(coreSettingsFile, coreSettings.ToJsonString());

        // One daemon runs per machine (a machine-wide mutex): while another one (of a developer or of another test)
        // holds it, this one ends at once saying so; it is started again until the other one is gone.
        var startUntil = DateTime.UtcNow.Add(StartTimeout);
        while (true)
        {
            Start(app);
            var listenUntil = DateTime.UtcNow.AddSeconds(60);
            while (!_daemon.HasExited && !await IsListeningAsync(daemonPort))
            {
                Assert.True(DateTime.UtcNow < listenUntil, $"the daemon does not listen on {Endpoint}: {Log}");
                await Task.Delay(250);
            }
            if (!_daemon.HasExited)
            {
                break;
            }
            _daemon.WaitForExit();
            Assert.True(Log.Contains("already running") && DateTime.UtcNow < startUntil, $"the daemon ended (exit code {_daemon.ExitCode}): {Log}");
            _daemon.Dispose();
            _daemon = null;
            lock (_log)
            {
                _log.Clear();
            }
            await Task.Delay(2000);
        }

        Cli = CliProcess.CliFor(Endpoint);

        // The engine's endpoints default to 0.0.0.0: give it ports of 127.0.0.1 of its own before any test starts it.
        EnginePort = CliProcess.FreePort();
        ManualPort = CliProcess.FreePort();
        await RunOkAsync("ep", "add", "127.0.0.1", "--port", EnginePort.ToString());
        await RunOkAsync("manep", "add", "127.0.0.1", "--port", ManualPort.ToString());
    }

    private void Start(string app)
    {
        var startInfo = new ProcessStartInfo(CliProcess.DotNet)
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = app,
        };
        startInfo.ArgumentList.Add(DaemonDll);
        startInfo.Environment["GALVOLIX_COMMON_APPLICATION_DATA"] = SettingsFolder;
        _daemon = Process.Start(startInfo)!;
        _daemon.OutputDataReceived += (_, e) => Append(e.Data);
        _daemon.ErrorDataReceived += (_, e) => Append(e.Data);
        _daemon.BeginOutputReadLine();
        _daemon.BeginErrorReadLine();
    }

    private void Append(string line)
    {
        if (line != null)
        {
            lock (_log)
            {
                _log.AppendLine(line);
            }
        }
    }

    private static async Task<bool> IsListeningAsync(int port)
    {
        try
        {
            using var client = new TcpClient();
            await client.ConnectAsync("127.0.0.1", port);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    internal Task<CliProcess.Result> RunAsync(params string[] args) => CliProcess.RunAsync(Cli, args);

    internal async Task<CliProcess.Result> RunOkAsync(params string[] args)
    {
        var result = await RunAsync(args);
        Assert.True(result.ExitCode == 0, $"{string.Join(' ', args)}: {result.All}");
        return result;
    }

    /// <summary>The engine's password, set through `changepassword --new` the first time a test needs one.</summary>
    public async Task<string> PasswordAsync()
    {
        if (_password == null)
        {
            var result = await RunOkAsync("changepassword", "--new", "first-password");
            Assert.Contains("Changing password succeeded", result.StdOut);
            _password = "first-password";
        }
        return _password;
    }

    public async Task DisposeAsync()
    {
        if (_daemon != null)
        {
            try
            {
                if (!_daemon.HasExited)
                {
                    // The core is the daemon's child process: both end here.
                    _daemon.Kill(true);
                    await _daemon.WaitForExitAsync(new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token);
                }
            }
            finally
            {
                _daemon.Dispose();
            }
        }
        if (Cli != null)
        {
            CliProcess.DeleteCopy(Cli);
        }
        try
        {
            Directory.Delete(_root, true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
