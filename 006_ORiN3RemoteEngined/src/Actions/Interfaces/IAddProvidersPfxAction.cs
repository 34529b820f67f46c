/*
 * Contract for storing a PFX certificate's raw bytes and its password for providers, keyed by an
 * IP address string.
 */
using System.Threading;
using System.Threading.Tasks;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Actions.Interfaces;

/// <summary>
/// Adds providers' pfx information.
/// </summary>
internal interface IAddProvidersPfxAction
{
	/// <summary>
	/// The token defaults to none, so callers may leave it out.
	/// </summary>
	Task ExecuteAsync(string ipAddressStr, byte[] pfxBinaryData, string password, CancellationToken token = default);
}
