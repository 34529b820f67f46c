/*
 * Positional record holding one license's details, exposed through the license info interface.
 */
using Design.ORiN3.RemoteEngine.Internal.V1;
using System.Collections.Generic;

namespace Message.Client.ORiN3.RemoteEngine.Internal.V1.Internal;

/// <summary>
/// Record equality compares DisplayName and Targets by reference, not by content.
/// </summary>
internal record AuthLicenseInfo(
    string Name,
    Dictionary<string, string> DisplayName,
    string LicenseId,
    string ExpirationDatetime,
    bool IsPerpetual,
    string[] Targets,
    bool IsActivated,
    string DeactivationKey,
    bool IsDeactivatable) : Design.ORiN3.RemoteEngine.Internal.V1.IAuthLicenseInfo;
