/*
 * Runs an external program with the given arguments and working directory, awaits its exit and
 * returns the exit code. IsOSPlatform passes through the runtime's OS check.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ORiN3.RemoteEngined;

internal class InstallScriptRunner : IInstallScriptRunner
{
    public bool IsOSPlatform(OSPlatform osPlatform)
    {
        return RuntimeInformation.IsOSPlatform(osPlatform);
    }

    public async Task<int> RunAsync(string fileName, string arguments, string workingDirectory, CancellationToken cancellationToken)
    {
        using var process = new Process();

        process.StartInfo.FileName = fileName;
        process.StartInfo.Arguments = arguments;
        process.StartInfo.WorkingDirectory = workingDirectory;
        process.Start();
        // Cancellation ends only the wait, with OperationCanceledException. The started process
        // keeps running, and its exit code is not read.
        await process.WaitForExitAsync(cancellationToken).ConfigureAwait(false);
        return process.ExitCode;
    }
}
