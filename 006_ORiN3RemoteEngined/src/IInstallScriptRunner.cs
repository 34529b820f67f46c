/*
 * Contract for running an install script.
 */
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngine.Exceptions;
using ORiN3.RemoteEngined.Loggers;

namespace ORiN3.RemoteEngined;

public interface IInstallScriptRunner
{
	/// <summary>
	/// Lets callers check the current OS platform first.
	/// </summary>
	bool IsOSPlatform(OSPlatform osPlatform);

	/// <summary>
	/// Runs fileName with arguments in workingDirectory and yields an integer result.
	/// </summary>
	Task<int> RunAsync(string fileName, string arguments, string workingDirectory, CancellationToken cancellationToken);
}
