using System.Diagnostics;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Galvolix.CommonUtilities;
using Xunit;

namespace ORiN3.Suite.Tests.Provider;

/// <summary>
/// The stand-in provider of stubs/ORiN3.Provider.StandIn: its built program, and starting it the way the remote
/// engine core does (`dotnet dll -t json`, start-up handshake, endpoints read from the pipe).
/// </summary>
internal static class StandInProvider
{
    internal const string UniqueId = "5E0C2B7A-3F41-4C8E-9A6D-1B2F7C9D0E51";

    internal const string Name = "ORiN3.Provider.StandIn";

    internal static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

    internal static string RepoRoot([CallerFilePath] string path = "")
        => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path)!, "..", "..", ".."));

    internal static string ProjectFolder => Path.Combine(RepoRoot(), "stubs", Name);

    /// <summary>The folder of the built stand-in (built here when it is not yet).</summary>
    internal static string OutputFolder
    {
        get
        {
            string Find() => new[] { "Debug", "Release" }
                .Select(c => Path.Combine(ProjectFolder, "bin", c, "net10.0"))
                .FirstOrDefault(d => File.Exists(Path.Combine(d, Name + ".dll")));
            var found = Find();
            if (found is null)
            {
                using var build = Process.Start(new ProcessStartInfo("dotnet", ["build", Path.Combine(ProjectFolder, Name + ".csproj"), "-nodeReuse:false"])
                {
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                })!;
                build.StandardOutput.ReadToEnd();
                Assert.True(build.WaitForExit(TimeSpan.FromMinutes(5)), "the stand-in provider did not build in time");
                found = Find();
            }
            Assert.True(found is not null, $"{Name}.dll is not built under {ProjectFolder}");
            return found!;
        }
    }

    /// <summary>A started provider process with the endpoints it answered.</summary>
    internal sealed class Started(Process process, JsonNode information) : IDisposable
    {
        public Process Process { get; } = process;

        public JsonNode Information { get; } = information;

        public string EndPoint => Information["endPoints"]![0]!["uri"]!.GetValue<string>();

        public int MaintenancePort => Information["maintenancePort"]!.GetValue<int>();

        public void Dispose()
        {
            if (!Process.HasExited)
            {
                Process.Kill(true);
            }
            Process.Dispose();
        }
    }

    /// <summary>
    /// Starts the provider of the config file as the core's ProviderWakeupper does: the camelCase argument JSON after
    /// -t (or in a file after -f), the handshake through HandshakeOverProcess, then its information read from the pipe and answered "OK".
    /// </summary>
    internal static async Task<Started> StartAsCoreAsync(string configFile, int port = 0, bool argumentFile = false)
    {
        var finished = Guid.NewGuid().ToString();
        var response = Guid.NewGuid().ToString();
        var pipeName = Guid.NewGuid().ToString();
        var argument = new JsonObject
        {
            ["userDefinedId"] = Guid.NewGuid().ToString(),
            ["threadSafeMode"] = false,
            ["endpoints"] = new JsonArray(new JsonObject
            {
                ["protocolType"] = 0, ["host"] = "127.0.0.1", ["port"] = port, ["pfx"] = "", ["pfxPassword"] = "",
                ["clientAuthenticationEnabled"] = false, ["reserved"] = "",
            }),
            ["startupHandshakeInformation"] = new JsonObject
            {
                ["enableHandshake"] = true, ["startupFinishedEventName"] = finished, ["startupFinishedResponseEventName"] = response,
            },
            ["pipeName"] = pipeName,
            ["logLevel"] = 2,
            ["telemetryInformation"] = new JsonObject { ["attributes"] = new JsonObject(), ["endpoints"] = new JsonArray() },
            ["configFile"] = configFile,
            ["extension"] = new JsonObject { ["Authority"] = "", ["Context"] = "" },
        };

        var ready = HandshakeOverProcess.Setup(finished);
        var startInfo = new ProcessStartInfo("dotnet")
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName(configFile)!,
        };
        startInfo.ArgumentList.Add(Path.Combine(Path.GetDirectoryName(configFile)!, Name + ".dll"));
        if (argumentFile)
        {
            // The core's way for an argument longer than its MaxProviderStartupArgumentLength.
            var file = Path.Combine(Path.GetDirectoryName(configFile)!, "argument.json");
            File.WriteAllText(file, argument.ToJsonString());
            startInfo.ArgumentList.Add("-f");
            startInfo.ArgumentList.Add(file);
        }
        else
        {
            startInfo.ArgumentList.Add("-t");
            startInfo.ArgumentList.Add(argument.ToJsonString());
        }
        var process = Process.Start(startInfo)!;
        try
        {
            using var cts = new CancellationTokenSource(Timeout);
            _ = Task.Run(async () =>
            {
                await process.WaitForExitAsync(cts.Token);
                cts.Cancel();
            });
            await Task.Run(() => HandshakeOverProcess.Wait(response, ready, cts.Token));

            using var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
            await pipe.ConnectAsync(cts.Token);
            var buffer = new byte[4096];
            var length = await pipe.ReadAsync(buffer, cts.Token);
            var information = JsonNode.Parse(Encoding.UTF8.GetString(buffer, 0, length))!;
            await pipe.WriteAsync(Encoding.UTF8.GetBytes("""{"message":"OK","reserved":""}"""), cts.Token);
            return new Started(process, information);
        }
        catch
        {
            if (!process.HasExited)
            {
                process.Kill(true);
            }
            throw;
        }
    }

    /// <summary>
    /// Packs the built provider as an unsigned provider package, as stubs/ORiN3.Provider.StandIn/pack.sh does: the
    /// nuspec at the top of the zip, the program with its .orin3providerconfig in lib/net10.0/.
    /// </summary>
    internal static string Pack()
    {
        var folder = Path.Combine(Path.GetTempPath(), "orin3-standin-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var package = Path.Combine(folder, Name + ".1.0.0.nupkg");
        using (var zip = System.IO.Compression.ZipFile.Open(package, System.IO.Compression.ZipArchiveMode.Create))
        {
            System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, Path.Combine(ProjectFolder, Name + ".nuspec"), Name + ".nuspec");
            foreach (var file in Directory.GetFiles(OutputFolder, "*", SearchOption.AllDirectories))
            {
                System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, file, "lib/net10.0/" + Path.GetRelativePath(OutputFolder, file).Replace('\\', '/'));
            }
        }
        return package;
    }

    /// <summary>A copy of the built provider with its config in a temp folder, as an installed package holds it.</summary>
    internal static string CopyToTemp()
    {
        var target = Path.Combine(Path.GetTempPath(), "orin3-standin-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(target);
        foreach (var file in Directory.GetFiles(OutputFolder, "*", SearchOption.AllDirectories))
        {
            var destination = Path.Combine(target, Path.GetRelativePath(OutputFolder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
            File.Copy(file, destination, true);
        }
        return Path.Combine(target, ".orin3providerconfig");
    }
}
