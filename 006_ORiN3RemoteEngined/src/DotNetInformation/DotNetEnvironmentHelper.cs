/*
 * Runs the dotnet command-line tool to list installed SDKs and runtimes, parses each output line
 * into a DotNetInformationData record, and keeps the parsed arrays in fields so later reads skip
 * the process. AspNetCoreVersions is built from RuntimeInformations by keeping only the
 * Microsoft.AspNetCore.App entries. The two compatibility methods compare caller-supplied package
 * versions against that list by major and minor number only. A cache counts as filled only when it
 * is non-empty, so if dotnet lists nothing, the command runs again on every read.
 */
using System.Diagnostics;
using NuGet.Versioning;

namespace ORiN3.RemoteEngined.DotNetInformation;

public class DotNetEnvironmentHelper : IDotNetEnvironmentHelper
{
    /// <summary>
    /// Empty arrays mark "not yet loaded"; each property getter fills its own array on first use.
    /// </summary>
    private DotNetInformationData[] _sdkInformations = Array.Empty<DotNetInformationData>();
    private DotNetInformationData[] _runtimeInformations = Array.Empty<DotNetInformationData>();
    private NuGetVersion[] _aspNetCoreVersions = Array.Empty<NuGetVersion>();

    public virtual DotNetInformationData[] SdkInformations
    {
        get
        {
            if (_sdkInformations.Length == 0)
            {
                var sdkInformations = ExecuteDotNetCommand("--list-sdks");
                _sdkInformations = sdkInformations.Select(sdk =>
                    {
                        // Splits on the first space only, e.g. "8.0.100 [/usr/share/dotnet/sdk]"
                        // gives version "8.0.100" and location "/usr/share/dotnet/sdk"; the name
                        // is always "sdk".
                        var split = SplitOrThrowIfLessThanSpecified(sdk, 2);
                        return new DotNetInformationData("sdk",
                            split[0],
                            RemoveBracket(split[1]));
                    })
                    .ToArray();
            }

            return _sdkInformations;
        }
    }


    public virtual DotNetInformationData[] RuntimeInformations
    {
        get
        {
            if (_runtimeInformations.Length == 0)
            {
                var runtimeInformations = ExecuteDotNetCommand("--list-runtimes");
                _runtimeInformations = runtimeInformations.Select(runtime =>
                    {
                        // A limit of three keeps spaces inside the bracketed path, e.g.
                        // "Microsoft.NETCore.App 8.0.1 [C:\Program
                        // Files\dotnet\shared\Microsoft.NETCore.App]" keeps "Program Files" in the
                        // location part.
                        var split = SplitOrThrowIfLessThanSpecified(runtime, 3);
                        return new DotNetInformationData(split[0],
                            split[1],
                            RemoveBracket(split[2]));
                    })
                    .ToArray();
            }

            return _runtimeInformations;
        }
    }

    public bool HasCompatibleVersion(NuGetVersion[] versions)
    {
        var aspNetCoreVersions = AspNetCoreVersions;
        // The patch number is ignored: a requested 8.0.5 matches an installed 8.0.2. An empty
        // versions array returns false.
        return versions.Any(version => aspNetCoreVersions.Any(it => it.Major == version.Major && it.Minor == version.Minor));
    }

    public NuGetVersion? GetCompatibleLatestVersion(NuGetVersion[] versions)
    {
        var aspNetCoreVersions = AspNetCoreVersions;
        // Descending order makes the first match the highest compatible version. The result is
        // null when nothing matches or versions is empty.
        foreach (var nugetVersion in versions.OrderByDescending(static it => it.Version))
        {
            if (aspNetCoreVersions.Any(asp => asp.Version.Major == nugetVersion.Version.Major
                                              && asp.Version.Minor == nugetVersion.Version.Minor))
            {
                return nugetVersion;
            }
        }

        return null;
    }

    public NuGetVersion[] AspNetCoreVersions
    {
        get
        {
            if (_aspNetCoreVersions.Length == 0)
            {
                _aspNetCoreVersions = RuntimeInformations
                    .Where(static it => it.Name == "Microsoft.AspNetCore.App")
                    .Select(static it => new NuGetVersion(it.Version))
                    .ToArray();
            }

            return _aspNetCoreVersions;
        }
    }

    private static string[] ExecuteDotNetCommand(string arguments)
    {
        var process = new Process();
        process.StartInfo.FileName = "dotnet";
        process.StartInfo.Arguments = arguments;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.CreateNoWindow = true;
        process.StartInfo.UseShellExecute = false;
        process.Start();
        // Reads all output before WaitForExit, so a full redirected pipe cannot stall the child.
        // Lines are trimmed and blank ones are dropped.
        var output = process.StandardOutput
            .ReadToEnd()
            .Split(Environment.NewLine,
                StringSplitOptions.RemoveEmptyEntries
                | StringSplitOptions.TrimEntries);
        process.WaitForExit();
        return output;
    }

    private string[] SplitOrThrowIfLessThanSpecified(string source, int specified)
    {
        // The count caps the number of parts, so any extra spaces stay in the last part. Fewer
        // parts than requested throws NotSupportedException carrying the raw line.
        var split = source.Split(" ", specified);
        if (split.Length < specified)
        {
            throw new NotSupportedException("SdkInformations returns : " + source);
        }

        return split;
    }

    // Remove '[' and ']'
    private static string RemoveBracket(string value)
    {
        // Drops the first and last characters without checking what they are; a value shorter than
        // two characters throws.
        return value[1..^1];
    }
}
