/*
 * Holds the decrypted contents of an activation. ActivationKeyCreator fills it and serializes it
 * to JSON, and ActivatedLicenseReader deserializes it back, so these property names fix the
 * camelCase field names inside existing keys.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Galvolix.Licract;

internal class ActivatedLicense : IActivatedLicense
{
    public string ActivationKeyId { get; set; } = string.Empty;
    public string LicenseId { get; set; } = string.Empty;
    public string UniqueId { get; set; } = string.Empty;
    public DateTimeOffset ExpirationDatetime { get; set; } = DateTimeOffset.MinValue;
    public string TargetApp { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public Dictionary<string, string> DisplayName { get; set; } = new();
    public License License { get; set; } = new();
    public bool IsDeactivatable { get; set; } = false;
}
