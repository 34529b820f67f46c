using ORiN3.Suite.Tests.Daemon;
using Xunit;

namespace ORiN3.Suite.Tests.Cli;

/// <summary>
/// A daemon (006, ORiN3.RemoteEngined, with the core beside it) started for these tests by <see cref="DaemonProcess"/>:
/// its own ports of 127.0.0.1 and its own settings folder under a temp folder. The CLI is copied with its config pointed
/// at that daemon. The engine's endpoint and manual endpoint are moved to 127.0.0.1 before anything starts the core.
/// It is killed (with the core) at the end.
/// </summary>
public sealed class DaemonFixture : IAsyncLifetime
{
    private DaemonProcess _daemon;
    private string _password;

    public string Endpoint { get; private set; }

    public string Cli { get; private set; }

    public int EnginePort { get; private set; }

    public int ManualPort { get; private set; }

    public string DaemonDll { get; private set; }

    public async Task InitializeAsync()
    {
        _daemon = DaemonProcess.Prepare($"http://127.0.0.1:{DaemonProcess.FreePort()}/api/network-license");
        DaemonDll = Path.Combine(_daemon.AppFolder, "ORiN3.RemoteEngined.dll");
        Endpoint = $"http://127.0.0.1:{_daemon.Port}";
        await _daemon.StartAndWaitAsync();

        Cli = CliProcess.CliFor(Endpoint);

        // The engine's endpoints default to 0.0.0.0: give it ports of 127.0.0.1 of its own before any test starts it.
        EnginePort = CliProcess.FreePort();
        ManualPort = CliProcess.FreePort();
        await RunOkAsync("ep", "add", "127.0.0.1", "--port", EnginePort.ToString());
        await RunOkAsync("manep", "add", "127.0.0.1", "--port", ManualPort.ToString());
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
            // The core is the daemon's child process: both end here.
            await _daemon.DisposeAsync();
        }
        if (Cli != null)
        {
            CliProcess.DeleteCopy(Cli);
        }
    }
}
