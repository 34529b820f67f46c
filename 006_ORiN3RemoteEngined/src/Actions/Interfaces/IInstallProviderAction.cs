/*
 * Contract for installing a provider package supplied as raw bytes.
 */
using NuGet.Packaging;
using NuGet.Versioning;
using ORiN3.Provider.Config;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Install providers.
/// </summary>
internal interface IInstallProviderAction
{
	/// <summary>
	/// The four force flags are independent booleans; the task yields the installed provider's
	/// ORiN3ProviderConfig.
	/// </summary>
	Task<ORiN3ProviderConfig> ExecuteAsync(
		bool force, bool forceReinstall, bool forceBadSignature, bool forceIncompatibleRuntime,
		byte[] bytes, CancellationToken cancellationToken);
}
