/*
 * Pairs a type string with a network license payload.
 */
namespace ORiN3.RemoteEngined.Data;

internal record NetworkActivationInfo(string Type, NetworkLicensePayloadData Payload);
