/*
 * Read-only view of a provider's ID, version, groups and an integer count.
 */
namespace ORiN3.RemoteEngined.Data;

internal interface IProviderProcessHistoryInfo
{
	public string ProviderId { get; }
	public string ProviderVersion { get; }
	public string[] Groups { get; }
	public int Count { get; }
}
