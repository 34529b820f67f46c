/*
 * Contract for uninstalling providers, chosen either by ID or by name.
 */
using System.IO.Abstractions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Uninstall providers.
/// </summary>
internal interface IUninstallProviderAction
{
	/// <summary>
	/// Without a version string.
	/// </summary>
	Task UninstallProviderByIdAsync(string id, CancellationToken token);

	/// <summary>
	/// Adds a version string to narrow the choice.
	/// </summary>
	Task UninstallProviderByIdAsync(string id, string version, CancellationToken token);

	/// <summary>
	/// Without a version string.
	/// </summary>
	Task UninstallProviderByNameAsync(string name, CancellationToken token);

	/// <summary>
	/// Adds a version string to narrow the choice.
	/// </summary>
	Task UninstallProviderByNameAsync(string name, string version, CancellationToken token);
}
