/*
 * Data inside a deactivation key, written by DeactivationKeyCreator and read back by
 * DeactivationKeyReader; both fall back to DefaultKey when no key is given.
 */
using System;

namespace Galvolix.Licract;

internal class DeactivationKey : IDeactivationKey
{
    internal static string DefaultKey { get => "YOUR-DEFAULT-ENCRYPTION-KEY"; }
    public string LicenseType { get; set; } = string.Empty;
    public string LicenseId { get; set; } = string.Empty;
    public string UniqueId { get; set; } = string.Empty;
    public string TargetApp { get; set; } = string.Empty;
    public DateTimeOffset CreatedDatetime { get; set; } = DateTimeOffset.MinValue;
}
