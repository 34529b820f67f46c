/*
 * Immutable result record pairing a success flag with detail text.
 */
namespace ORiN3.RemoteEngined.Data
{
    internal record class SendLicenseInfoResponse(bool Succeeded, string Detail);
}
