using System.Diagnostics;
using System.Runtime.CompilerServices;
using Xunit;

namespace ORiN3.Suite.Tests.Provider;

/// <summary>
/// The stand-in provider of stubs/ORiN3.Provider.StandIn: its built program and its package.
/// </summary>
internal static class StandInProvider
{
    internal const string UniqueId = "5E0C2B7A-3F41-4C8E-9A6D-1B2F7C9D0E51";

    internal const string Name = "ORiN3.Provider.StandIn";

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
}
