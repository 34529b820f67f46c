using System.Reflection;
using Xunit;

namespace ORiN3.Suite.Tests.Cli;

/// <summary>
/// 035 (ORiN3.RemoteEngine.Cleanup) run as a process against a temp settings folder that GALVOLIX_COMMON_APPLICATION_DATA
/// points at: it deletes the files of the version folders (its own Major.Minor) of the daemon and the core and the
/// daemon's pfx folders, and leaves the rest.
/// </summary>
public class CleanupTests
{
    [Fact]
    public async Task CleanupDeletesTheVersionFilesAndThePfxFolders()
    {
        var root = Path.Combine(Path.GetTempPath(), "orin3-cli-tests", Guid.NewGuid().ToString("N"));
        var version = AssemblyName.GetAssemblyName(CliProcess.CleanupDll).Version!;
        var current = $"{version.Major}.{version.Minor}";
        var daemon = Path.Combine(root, "orin3.remoteengined");
        var core = Path.Combine(root, "orin3.remoteengine.core");

        string Touch(params string[] parts)
        {
            var path = Path.Combine(parts);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, "x");
            return path;
        }

        var deleted = new[]
        {
            Touch(daemon, current, "remoteengined.logging.json"),
            Touch(daemon, current, ".running"),
            Touch(core, current, "remoteenginecore.json"),
        };
        var pfxFolder = Path.GetDirectoryName(Touch(daemon, "pfx", Guid.NewGuid().ToString(), "server.pfx"))!;
        Touch(daemon, "pfx", ".keymap");
        var kept = new[]
        {
            Touch(daemon, "0.1", "remoteengined.logging.json"),
            Touch(daemon, "plugins", "a.json"),
            Touch(daemon, current, "audit", "audit.log"),
            Touch(core, current, "logs", "core.log"),
        };

        try
        {
            var result = await CliProcess.RunAsync(CliProcess.CleanupDll, [],
                environment: new Dictionary<string, string> { ["GALVOLIX_COMMON_APPLICATION_DATA"] = root });

            Assert.Equal(0, result.ExitCode);
            Assert.All(deleted, path => Assert.False(File.Exists(path), path));
            Assert.False(Directory.Exists(Path.Combine(daemon, "pfx")));
            Assert.False(Directory.Exists(pfxFolder));
            Assert.All(kept, path => Assert.True(File.Exists(path), path));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
