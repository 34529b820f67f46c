/*
 * Manages provider registrations. It adds and deletes provider config files and provider root
 * directories given as IFileInfo and IDirectoryInfo, and resolves a package directory from a
 * config file path. It also lists available providers.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using ORiN3.Provider.Config;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Managers;

/// <summary>
/// Managing providers
/// </summary>
internal interface IProviderManager
{
	string GetPackageDirectoryFromConfigFile(string configFilePath);

	Task AddProviderConfigAsync(IFileInfo fileInfo, CancellationToken cancellationToken = default);

	Task AddProviderRootAsync(IDirectoryInfo directoryInfo, CancellationToken cancellationToken = default);

	Task DeleteProviderConfigAsync(IFileInfo fileInfo, CancellationToken cancellationToken = default);

	Task DeleteProviderRootAsync(IDirectoryInfo directoryInfo, CancellationToken cancellationToken = default);

	/// <summary>
	/// The option picks All, DefaultOnly or AttachedOnly.
	/// </summary>
	Task<GetAvailableProvidersResult> GetAvailableProvidersAsync(GetAvailableProvidersOption option, CancellationToken token = default);
}
