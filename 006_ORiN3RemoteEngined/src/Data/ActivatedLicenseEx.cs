/*
 * Describes an activated license as a record whose positional values are fixed at construction,
 * plus settable fields that track activation state, the deactivation key and sending attempts.
 */
namespace ORiN3.RemoteEngined.Data;
using Galvolix.Licract;
using System;
using System.Collections.Generic;

public record ActivatedLicenseEx(
  string ActivationKeyId,
  Dictionary<string, string> DisplayName,
  DateTimeOffset ExpirationDatetime,
  License License,
  string LicenseId,
  string TargetApp,
  string Name,
  string UniqueId,
  string LicenseType,
  bool IsDeactivatable
  ) : IActivatedLicense
{
    /// <summary>
    /// Not a positional parameter, so it starts false and has to be set after construction.
    /// </summary>
    public bool IsActivated { get; set; } = false;

    public string DeactivationKey { get; set; } = string.Empty;

    public DateTimeOffset LastSentDatetime { get; set; }

    public int SendingFailedCount { get; set; } = 0;
}
