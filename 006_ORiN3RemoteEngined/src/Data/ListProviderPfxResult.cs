/*
 * Carries an address, an expiration date string and an exception for a PFX listing.
 */
namespace ORiN3.RemoteEngined.Data;

internal record ListProviderPfxResult(string IPAddress, string ExpirationDate, System.Exception Error);
